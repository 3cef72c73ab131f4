/*
 * Team-room view model whose AjaxHref targets the Conversation ThreadedStream action for the
 * room's token.
 */
namespace ElviRa.Web.Models {
    public class ExpressionTeamRoomViewModel : ExpressionRoomViewModelBase {
        public ExpressionTeamRoomViewModel(RoomDTO room) : base(room) { }

        public override string AjaxHref {
            get { return UrlHelper.Action("ThreadedStream", "Conversation", new { OidToken }); }
        }
    }
}
