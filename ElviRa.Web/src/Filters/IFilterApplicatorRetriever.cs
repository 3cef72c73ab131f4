/*
 * Looks up a filter applicator by name; IFilterManager and IFilterMeta both extend this.
 */
namespace ElviRa.Web.Filters
{
    public interface IFilterApplicatorRetriever
    {
        IFilterApplicator GetFilterApplicator(string name);
    }
}
