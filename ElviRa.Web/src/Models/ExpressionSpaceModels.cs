/*
 * Models an expression space and the view models that present it. ExpressionSpace maps the asset's
 * name and followed flag. ExpressionSpaceInfo wraps one ExpressionSpace and builds the links they
 * share from its token. The lite and full view models each create their own ExpressionSpaceInfo
 * and forward most members to it. They differ in their Href and in the extra follow, rename and
 * invite links that only the full model offers.
 */
using ElviRa.ServiceLocator;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models {
    [AssetType("ExpressionSpace")]
    public class ExpressionSpace : Label {
        [AttributeDefinition("Name", IsWriteable = true)]
        public string Name { get; set; }

        /// <summary>
        /// Read through the attribute path as given; not marked writeable, unlike Name.
        /// </summary>
        [AttributeDefinition("Followers.IsSelf.@Or")]
        public bool IsFollowed { get; set; }
    }

    /// <summary>
    /// Internal helper that holds the links common to both public view models, so they are built in
    /// one place; it resolves IMetaModel at construction like the room base class.
    /// </summary>
    internal class ExpressionSpaceInfo : SmartViewModel {
        private readonly ExpressionSpace _expressionSpace;
        private readonly IMetaModel _metaModel;

        public ExpressionSpaceInfo(ExpressionSpace expressionSpace) {
            _expressionSpace = expressionSpace;
            _metaModel = Locator.Resolve<IMetaModel>();
        }

        public string Name { get { return _expressionSpace.Name; } }

        public string OidToken { get { return _expressionSpace.OidToken; } }

        public bool IsFollowed { get { return _expressionSpace.IsFollowed; } }

        /// <summary>
        /// The space's stream comes from the same ThreadedStream action that the room models use.
        /// </summary>
        public string AjaxHref { get { return UrlHelper.Action("ThreadedStream", "Conversation", new { OidToken }); } }

        public string FollowersHref { get { return UrlHelper.Action("FollowersOf", "Member", new { OidToken }); } }

        public string UnfollowHref { get { return UrlHelper.Action("Unfollow", "ExpressionSpace", new { OidToken }); } }

        public bool ConversationsEnabled { get { return Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation")); } }
    }

    /// <summary>
    /// Lighter variant whose Href points at the Conversation Lite action instead of the full
    /// conversations page.
    /// </summary>
    public class ExpressionSpaceLiteViewModel : SmartViewModel, IExpressionSpaceViewModel {
        private readonly ExpressionSpaceInfo _info;

        public ExpressionSpaceLiteViewModel(ExpressionSpace expressionSpace) {
            _info = new ExpressionSpaceInfo(expressionSpace);
        }

        public string Name { get { return _info.Name; } }

        public string OidToken { get { return _info.OidToken; } }

        public bool IsFollowed { get { return _info.IsFollowed; } }

        public string AjaxHref { get { return _info.AjaxHref; } }

        public string Href { get { return UrlHelper.Action("Lite", "Conversation", new { @OidToken }); } }

        public string FollowersHref { get { return _info.FollowersHref; } }

        public string UnfollowHref { get { return _info.UnfollowHref; } }

        public bool ConversationsEnabled { get { return _info.ConversationsEnabled; } }
    }

    /// <summary>
    /// Full variant that adds follow, rename and invite links and links Href to the conversations
    /// page through Resolver.
    /// </summary>
    public class ExpressionSpaceViewModel : SmartViewModel, IExpressionSpaceViewModel {
        private readonly ExpressionSpaceInfo _info;

        public ExpressionSpaceViewModel(ExpressionSpace expressionSpace) {
            _info = new ExpressionSpaceInfo(expressionSpace);
        }

        public string Name { get { return _info.Name; } }

        public string OidToken { get { return _info.OidToken; } }

        public bool IsFollowed { get { return _info.IsFollowed; } }

        public string AjaxHref { get { return _info.AjaxHref; } }

        /// <summary>
        /// Both FollowHref and UnfollowHref are always built; the view decides which applies,
        /// presumably from IsFollowed.
        /// </summary>
        public string FollowHref { get { return UrlHelper.Action("Follow", "ExpressionSpace", new { OidToken }); } }

        public string RenameHref { get { return UrlHelper.Action("Rename", "ExpressionSpace", new { OidToken }); } }

        public string FollowersHref { get { return _info.FollowersHref; } }

        public string UnfollowHref { get { return _info.UnfollowHref; } }

        public string InviteFollowersToHref {
            get { return UrlHelper.Action("InviteFollowers", "ExpressionSpace", new {OidToken}); }
        }

        public string Href { get { return Resolver.Conversations(new { OidToken }); } }

        public bool ConversationsEnabled { get { return _info.ConversationsEnabled; } }
    }
}
