/*
 * Exposes the system profile's Meta/Settings node as a profile of its own.
 */
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web.Util
{
    public class MetaSettingsProfile : DelegatingProfile
    {
        public MetaSettingsProfile(SystemProfile system)
            : base(system["Meta/Settings"])
        {
        }
    }
}
