/*
 * A modifier whose value is the loaded value passed through Helper.Convert, applying only to
 * positive terms on its own definition with an Include action.
 */
using Term = ElviRa.QueryFilter.Term;

namespace ElviRa.Web.Filters.Modifiers
{
	public class QueryFilterModifier : BaseModifier
	{
		public QueryFilterModifier(Configuration configuration) : base(configuration){}

		protected override string GetValue(IFilterValueLoader loader)
		{
			return Helper.Convert(loader.LoadValue());
		}

		public override bool CanApplyTerm(Term term)
		{
			if (!MatchingDefinition(term.Definition, Definition)) return false;
			return (term.Polarity && Action == ActionType.Include);
		}

		public override bool IsValid
		{
			get
			{
				// Resolving Definition can throw MetaException, which is reported as invalid.
				try
				{
					return Definition != null;
				}
				catch (MetaException)
				{
					return false;
				}
			}
		}
	}
}
