/*
 * Replays a query filter's terms onto an IFilter. Attribute terms become Attribute calls, and
 * And/Or groups recurse into filter.And or filter.Or so that nesting is kept. Other term types are
 * ignored.
 */
namespace ElviRa
{
	internal static class QueryFilterExtensions
	{
		public static void ConfigureQueryFilter(this IQueryFilter queryfilter, IFilter filter)
		{
			foreach (IQueryFilterTerm term in queryfilter.Terms)
			{
				switch (term.TermType)
				{
					case TermType.Attribute:
						var attributeterm = (IAttributeTerm)term;
						filter.Attribute(attributeterm.OpType, attributeterm.Polarity, attributeterm.Definition, attributeterm.Values, attributeterm.Params);
						break;

					case TermType.And:
						ConfigureQueryFilter((IQueryFilter)term, filter.And);
						break;

					case TermType.Or:
						ConfigureQueryFilter((IQueryFilter)term, filter.Or);
						break;
				}
			}
		}
	}
}
