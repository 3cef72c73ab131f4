/*
 * Supplies fragments and data for the rooms UI: a mascot partial, conversation posting, and the
 * sidebar rooms menu as HTML or JSON. Both sidebar actions ask the menu factory for the same
 * "SidebarRoomsMenu" controller. One renders its ColumnedMenuOption and the other returns its
 * AllOptions.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Controllers {
	public class RoomsController : IceNineController {
		
		private readonly IUrlHelper _urlHelper;
        private readonly IConversationService _conversationService;
        private readonly ExpressionViewModelFactory _expressionViewModelFactory;
        private readonly IMenuControllerFactory _menuControllerFactory;

        public RoomsController(IUrlHelper urlHelper, IConversationService conversationService, ExpressionViewModelFactory expressionViewModelFactory, IMenuControllerFactory menuControllerFactory) {
			_urlHelper = urlHelper;
			_conversationService = conversationService;
			_expressionViewModelFactory = expressionViewModelFactory;
			_menuControllerFactory = menuControllerFactory;
		}

		public ActionResult Mascot(string imageOid, bool editMode) {
			// Image URLs are built by the injected URL helper, and the model travels in ViewData
			// rather than as the partial's model.
			ViewData["roomMascot"] = new MascotViewModel(imageOid, editMode).WithImageUrlsBuiltBy(_urlHelper);
			return PartialView("mascot");
		}

        [HttpPost]
        public JsonResult Express(string id, CandidateExpression expression) {
            _conversationService.AddConversation(expression);
            // The conversation named by BelongsToID is read only after AddConversation, and the
            // view model returned is built from that read, not from the posted expression alone.
            var conversation = _conversationService.GetConversation<Conversation>(expression.BelongsToID);
            var viewModel = new ConversationViewModel(conversation, _expressionViewModelFactory);
            return Json(viewModel);
        }

        public ActionResult SidebarMenu() {
            var controller = _menuControllerFactory.Get<IColumnedMenuController>("SidebarRoomsMenu", NavTypeValues.SideBar, null);

            return PartialView("_sidebar-columned-menu", controller.ColumnedMenuOption);
        }

        public JsonResult GetRoomsSidebarOptions() {
            var options = _menuControllerFactory.Get<IColumnedMenuController>("SidebarRoomsMenu", 
                NavTypeValues.SideBar, null).ColumnedMenuOption.AllOptions;

            return Json(options);
        }
    }
}
