/*
 * Profile-backed resolver built directly from a profile and a name. Its fallback default is "-"
 * rather than null when the profile holds no DefaultValue.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Filters.Resolvers
{
    public class ProfileValue : ProfileValueResolver
    {
        public ProfileValue(IProfile myProfile, string name, IFilterMeta filterMeta) : base(myProfile, name) { }

        protected override string DefaultDefaultValue { get { return "-"; } }
    }
}
