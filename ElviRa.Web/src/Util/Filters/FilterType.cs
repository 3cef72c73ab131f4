/*
 * Thirteen filter kinds; values follow declared order, so inserting one renumbers the later ones.
 */
namespace ElviRa.Web.Util.Filters
{
	public enum FilterType
	{
		StaticLookup,
		AssetLookup,
		DirectSelection,
		Duration,
		ProfileDate,
		ConfigDate,
		Find,
		MyFilter,
		Numeric,
		Tags,
		Dynamic,
		Text,
		LongText
	}
}
