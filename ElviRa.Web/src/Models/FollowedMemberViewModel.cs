/*
 * Provides view models for showing members in lists and follower pickers. Each one keeps the
 * wrapped domain object and reads its values through on every property get. URLs are built on
 * demand with the URL helper and resolver, which SmartViewModel resolves lazily.
 * FollowedMemberViewModel adds follow, unfollow, followers and conversation links, and checks
 * whether conversations are visible. AddExistingMemberAsFollower and
 * InviteEmailAddressAsCollaborator describe rows for adding an existing member or inviting an
 * email address, and carry only an avatar flag and remove-icon data.
 */
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Controllers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Meta;
using System.Collections.Generic;

namespace ElviRa.Web.Models {
    public class MemberViewModel : SmartViewModel {
        /// <summary>
        /// This field is protected, so derived view models can read the wrapped member directly.
        /// </summary>
        protected Member _member;

        public MemberViewModel(Member member) {
            _member = member;
        }

        public string OidToken { get { return _member.OidToken; } }
        public string DisplayName { get { return _member.DisplayName; } }
        public string Nickname { get { return _member.Nickname; } }
        public string Email { get { return _member.Email; } }
        public string Phone { get { return _member.Phone; } }
        /// <summary>
        /// A member counts as closed when it is not Active.
        /// </summary>
        public bool IsClosed { get { return !_member.Active; } }
        public bool IsDeleted { get { return _member.IsDeleted; } }
        public string Description { get { return RichTextCleaner.CleanForDisplay(_member.Description); } }
        /// <summary>
        /// This dereferences Avatar.Token, so the member must have a non-null Avatar, or reading
        /// this property throws.
        /// </summary>
        public string AvatarUrl { get { return UrlHelper.Avatar(_member.Avatar.Token); } }
        public string HoverPage { get { return this.Resolver.HoverPath(_member.Oid); } }
        public string Permalink { get { return this.Resolver.Permalink(_member.Oid); } }
    }

    public class FollowedMemberViewModel : SmartViewModel {
        private readonly FollowableMember _followableMember;
        private readonly IMetaModel _metaModel;

        public FollowedMemberViewModel(FollowableMember followableMember, bool avatarsEnabled) {
            _followableMember = followableMember;
            IsAvatarEnabled = avatarsEnabled;
            // The meta model is resolved once at construction and used only by
            // ConversationsEnabled.
            _metaModel = Locator.Resolve<IMetaModel>();
        }

        public bool IsAvatarEnabled { get; private set; }

        public string OidToken { get { return _followableMember.OidToken; } }
        public string Name { get { return _followableMember.Name; } }

        public bool IsInactive { get { return _followableMember.IsInactive; } }

        public bool IsCollaborator { get { return _followableMember.IsCollaborator; } }

        public string AvatarUrl { get { return UrlHelper.Avatar(_followableMember.Avatar.Token); } }

        public string HoverUrl { get { return Resolver.HoverPath(_followableMember.OidToken); } }

        public string AssetType { get { return _followableMember.AssetType; } }

        /// <summary>
        /// This link routes to the ThreadedStream action of the Conversation controller with an
        /// authorOidToken value. Href below instead goes through the resolver's Conversations route
        /// with an author value.
        /// </summary>
        public string AjaxHref { get { return UrlHelper.Action("ThreadedStream", "Conversation", new {authorOidToken = OidToken}); } }

        public string Href { get { return Resolver.Conversations(new {author = OidToken}); } }

        public string FollowersHref { get { return UrlHelper.Action("FollowersOf", "Member", new {id = OidToken}); } }
        public string FollowUrl { get { return UrlHelper.Action("Follow", "Member", new {id = _followableMember.OidToken}); } }
        public string UnfollowUrl { get { return UrlHelper.Action("Unfollow", "Member", new {id = _followableMember.OidToken}); } }

        /// <summary>
        /// A new dictionary is built on each read, so a caller that changes it affects no other
        /// caller.
        /// </summary>
        public IDictionary<string, string> RemoveIcon { get { return new Dictionary<string, string> {{"url", "#remove"}, {"title", "Remove"}}; } }

        /// <summary>
        /// Visibility of the "Conversation" asset type is checked on every read, not captured at
        /// construction.
        /// </summary>
        public bool ConversationsEnabled { get { return Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation")); } }
    }

    public class AddExistingMemberAsFollower : SmartViewModel {
        private readonly PotentialSpaceFollower _followableMember;

        public AddExistingMemberAsFollower(PotentialSpaceFollower followableMember, bool avatarsEnabled) {
            _followableMember = followableMember;
            IsAvatarEnabled = avatarsEnabled;
        }

        public bool IsAvatarEnabled { get; private set; }

        public string OidToken { get { return _followableMember.OidToken; } }
        public string Name { get { return _followableMember.Name; } }

        /// <summary>
        /// As with the other avatar URLs, the wrapped follower's Avatar must be non-null.
        /// </summary>
        public string AvatarUrl { get { return UrlHelper.Avatar(_followableMember.Avatar.Token); } }

        public bool IsCollaborator { get { return _followableMember.IsCollaborator; } }

        public IDictionary<string, string> RemoveIcon { get { return new Dictionary<string, string> {{"url", "#remove"}, {"title", "Remove"}}; } }
    }

    public class InviteEmailAddressAsCollaborator : SmartViewModel {
        public InviteEmailAddressAsCollaborator(string email, bool avatarsEnabled) {
            Email = email;
            IsAvatarEnabled = avatarsEnabled;
        }

        public bool IsAvatarEnabled { get; private set; }

        public string Email { get; private set; }

        /// <summary>
        /// An invited address has no member or avatar, so the helper is called with null.
        /// </summary>
        public string AvatarUrl { get { return UrlHelper.Avatar(null); } }

        public IDictionary<string, string> RemoveIcon { get { return new Dictionary<string, string> {{"url", "#remove"}, {"title", "Remove"}}; } }
    }
}
