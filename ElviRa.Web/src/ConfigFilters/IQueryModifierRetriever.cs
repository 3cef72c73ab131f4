/*
 * Returns the IQueryModifier to use for a given StoredFilter.
 */
namespace ElviRa.Web.ConfigFilters;

public interface IQueryModifierRetriever
{
    IQueryModifier GetQueryModifier(StoredFilter filter);
}
