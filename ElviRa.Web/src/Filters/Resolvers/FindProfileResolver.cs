/*
 * A pending profile value resolver whose DefaultDefaultValue is the empty string; everything else
 * is inherited.
 */
using ElviRa.Profile;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Filters.Resolvers
{
	public class FindProfileResolver : PendingProfileValueResolver
	{
		public FindProfileResolver(IProfile myProfile, string name, IFilterMeta filterMeta) : base(myProfile, name, filterMeta)
		{
		}

		protected override string DefaultDefaultValue
		{
			get { return string.Empty; }
		}
	}
}
