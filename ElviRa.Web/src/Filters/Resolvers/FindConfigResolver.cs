/*
 * A pending config value resolver whose default is an empty string, so a missing entry loads as
 * empty.
 */
using ElviRa.Profile;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Filters.Resolvers
{
	public class FindConfigResolver : PendingConfigValueResolver
	{
		public FindConfigResolver(IProfile myProfile, string name, IFilterMeta filterMeta)
			: base(myProfile, name, filterMeta, string.Empty)
		{
		}
	}
}
