/*
 * Writes a filter's string value; IFilterResolver extends it and IFilterModifier.TryToSave takes
 * one.
 */
namespace ElviRa.Web.Filters
{
    public interface IFilterValueSaver
    {
        void SaveValue(string value);
    }
}
