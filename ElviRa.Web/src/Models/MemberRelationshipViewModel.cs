/*
 * Member view model seen from a viewing member. It reports whether the viewer follows the shown
 * member, and offers follow and unfollow URLs plus an avatar switch.
 */
using System.Linq;

namespace ElviRa.Web.Models
{
    public class MemberRelationshipViewModel : MemberViewModel
    {
        private readonly string _fromMemberOidToken;
        private readonly bool _enableAvatars;

        public MemberRelationshipViewModel(string fromMemberOidToken, Member toMember, bool enableAvatars)
            : base(toMember)
        {
            _member = toMember;
            _fromMemberOidToken = fromMemberOidToken;
            _enableAvatars = enableAvatars;
        }

        public bool AmFollowing
        {
            get
            {
                // True when the shown member's Followers contain the viewer's token. The match is
                // on the exact token.
                return _member.Followers.Contains(_fromMemberOidToken);
            }
        }

        /// <summary>
        /// Both follow and unfollow routes take the shown member's token as id, not the viewer's.
        /// </summary>
        public string FollowUrl => UrlHelper.Action("Follow", "Member", new { id = _member.OidToken });

        public string UnfollowUrl => UrlHelper.Action("Unfollow", "Member", new { id = _member.OidToken });

        public bool IsAvatarEnabled => _enableAvatars;
    }
}
