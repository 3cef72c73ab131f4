using ElviRa.Profile;

namespace ElviRa.Web.Config.Profile
{
    /// <summary>
    /// Experimental profile server manifest/dispositional profile structure.
    /// </summary>
    public class UserProfile : DelegatingProfile
	{
        /// <param name="userLayer">Per-user layer.</param>
        /// <param name="systemProfile">The system profile.</param>
		public UserProfile(SwitchingProfileStore userLayer, SystemProfileStore systemProfile) : base(
        new LayeredProfileStore(userLayer, systemProfile).RootProfile) { }
    }
}
