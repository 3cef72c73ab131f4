/*
 * Creates the current user's profile. The user's own store is wrapped in a SwitchingProfileStore
 * with the room, and that is layered over the shared system store. With no security ticket or no
 * profile key for the member, a new empty store is used and is not kept in the store manager.
 */
using ElviRa.Profile;
using ElviRa.Security;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;

namespace ElviRa.Web.Config.Profile
{
    public class UserProfileFactory : IUserProfileFactory
    {
	    private readonly UserProfileStoreManager _userStores;
	    private readonly SystemProfileStore _systemStore;
		private readonly IRoom _room;
        private readonly IMemberAccountTracker _members;
	    public UserProfileFactory(UserProfileStoreManager userStores, SystemProfileStore systemStore, IRoom room, IMemberAccountTracker members)
	    {
		    _userStores = userStores;
		    _systemStore = systemStore;
			_room = room;
            _members = members;
	    }

		private UserProfileStore GetUserStore()
	    {
		    var ticket = Security.Ticket;

		    if (ticket == null) return new UserProfileStore();

            string profileKey = _members.ProfileKey(ticket.MemberID);
            if (profileKey == null) return new UserProfileStore();
            return _userStores[profileKey];
	    }

        public UserProfile CurrentUserProfile()
        {
            return new UserProfile(new SwitchingProfileStore(_room, GetUserStore()), _systemStore);
        }
    }
}
