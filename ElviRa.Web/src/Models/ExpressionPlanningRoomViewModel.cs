/*
 * Planning-room view model whose AjaxHref targets the Conversation ThreadedStream action for the
 * room's token.
 */
namespace ElviRa.Web.Models {
    public class ExpressionPlanningRoomViewModel : ExpressionRoomViewModelBase {
        public ExpressionPlanningRoomViewModel(RoomDTO room) : base(room) { }

        public override string AjaxHref {
            get { return UrlHelper.Action("ThreadedStream", "Conversation", new { OidToken }); }
        }
    }
}
