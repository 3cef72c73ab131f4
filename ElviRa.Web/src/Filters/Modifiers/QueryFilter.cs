/*
 * Builds a QueryFilterModifier whose configuration takes its attribute definition and action
 * tokens from the profile's "AttributeDefinition" and "Action" values.
 */
using ElviRa.Profile;
using static ElviRa.QueryFilter;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Filters.Modifiers
{
	public class QueryFilter : QueryFilterModifier
	{
		public QueryFilter(IProfile profile, string name, IFilterMeta filterMeta) :
            base(GetConfiguration(profile))
        {}
		private static Configuration GetConfiguration(IProfile profile)
		{
			return new Configuration
			{
				AttributeDefinitionToken = profile["AttributeDefinition"].Value,
				ActionToken = profile["Action"].Value
			};
		}
	}
}
