/*
 * Looks up a query modifier by name; IFilterManager extends this contract.
 */
namespace ElviRa.Web.Filters
{
    public interface IQueryModifierRetriever
    {
        IQueryModifier GetQueryModifier(string name);
    }
}
