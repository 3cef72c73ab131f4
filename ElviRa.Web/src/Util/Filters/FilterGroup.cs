/*
 * Six filter groups whose implicit values run from 0 to 5 in declared order.
 */
namespace ElviRa.Web.Util.Filters
{
	public enum FilterGroup
	{
		ProfileFilters,
		MyFilters,
		DirectSelectionFilters,
		AdditionalFilters,
		Tags,
		DynamicFilters
	}
}
