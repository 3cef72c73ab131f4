/*
 * Returns a filter item by name, with an overload that also takes an attribute token.
 */
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util;
using ElviRa.Utility;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Filters
{
    public interface IFilterItemRetriever
    {
        IFilterItem GetFilterItem(string name, string attributeToken);
        IFilterItem GetFilterItem(string name);
    }
}
