/*
 * Exposes the root profile of a system profile store through delegation.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Config.Profile
{
    public class SystemProfile : DelegatingProfile
    {
        public SystemProfile(SystemProfileStore store) : base(store.RootProfile) { }
    }
}
