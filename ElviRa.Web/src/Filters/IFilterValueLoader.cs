/*
 * Reads a filter's string value; IFilterResolver extends it and IFilterModifier reads through it.
 */
namespace ElviRa.Web.Filters
{
    public interface IFilterValueLoader
    {
        string LoadValue();
    }
}
