/*
 * Base view model for conversation rooms. It wraps a RoomDTO and exposes the room's name, token,
 * participation flag and the links built from the token. Subclasses override AjaxHref to supply
 * their own stream URL.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Controllers;
using ElviRa.Meta;

namespace ElviRa.Web.Models {
    public class ExpressionRoomViewModelBase : SmartViewModel {
        private RoomDTO _room;
        private readonly IMetaModel _metaModel;

        /// <summary>
        /// IMetaModel is resolved from the service locator here, so constructing the model requires
        /// that registration to exist.
        /// </summary>
        public ExpressionRoomViewModelBase(RoomDTO room) {
            _room = room;
            _metaModel = Locator.Resolve<IMetaModel>();
        }

        public string Name { get { return _room.Name; } }

        public string OidToken { get { return _room.OidToken; } }

        /// <summary>
        /// Empty unless a subclass overrides it.
        /// </summary>
        public virtual string AjaxHref { get { return string.Empty; } }

        public string Href { get { return Resolver.Conversations(new { OidToken }); } }

        public string MascotHref { get { return UrlHelper.Mascot(_room.MascotOid); } }

        public string FollowersHref { get { return UrlHelper.Action("FollowersOf", "Member", new { OidToken }); } }

        public bool IsParticipant { get { return _room.IsParticipant; } }

        /// <summary>
        /// Evaluated on each read, checking whether the Conversation asset type is visible.
        /// </summary>
        public bool ConversationsEnabled { get { return Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation")); } }
    }
}
