/*
 * Exposes the system profile's AssetDetails node as a profile.
 */
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web.Util {
    internal class AssetPathsProfile : DelegatingProfile {

        public AssetPathsProfile(SystemProfile system) : base(system["AssetDetails"]) {}
    }
}
