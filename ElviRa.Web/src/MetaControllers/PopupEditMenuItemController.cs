/*
 * Menu item that opens the first asset found by its query in edit mode, in a new window. The
 * entity, the controller factory, the data retriever and the URL resolver all arrive through
 * setters before GetUrl runs.
 */
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class PopupEditMenuItemController : IMenuItemController, INeedEntity, INeedEntityControllerFactory, INeedDataRetriever, INeedUrlResolver
	{
		private PopupEditMenuItem _popupEditMenuItem;
		private IEntityControllerFactory _controllerFactory;
		private IDataRetriever _dataRetriever;
		public IUrlResolver UrlResolver { private get; set; }
		
		public DisplayMode DisplayMode => DisplayMode.NewWindow;

		public ElviRa.EntityStorage.IEntity Entity {
			set { _popupEditMenuItem = (PopupEditMenuItem)value; }
		}

		public IEntityControllerFactory EntityControllerFactory
		{
			set { _controllerFactory = value; }
		}

		public IDataRetriever DataRetriever
		{
			set { _dataRetriever = value; }
		}

		public string GetUrl()
		{
			// Runs the query on every call, so the link follows the current data.
			var controller = (IQueryController) _controllerFactory.GetController(_popupEditMenuItem.OidQuery);
			var result = _dataRetriever.Retrieve(controller.GetQuery());
			// An empty result gives an empty URL. Otherwise only the first asset is used, and the
			// edit-mode parameter is appended to its detail path.
			return result.Assets.Count == 0 ? string.Empty : UrlResolver.DetailPath(result.Assets[0].Oid) + "&Mode=edit";
		}
	}
}
