/*
 * Menu item that opens a gadget in a modal, using the gadget path from the URL resolver. Both
 * UrlResolver and Entity are injected through setters and must be set before GetUrl is called.
 */
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class ModalGadgetMenuItemController : IMenuItemController, INeedEntity, INeedUrlResolver
	{
		private ModalGadgetMenuItem _modalGadgetMenuItem;
		public IUrlResolver UrlResolver { private get; set; }

		public DisplayMode DisplayMode => DisplayMode.Modal;

		public string GetUrl()
		{
			return UrlResolver.GadgetPath(_modalGadgetMenuItem.Gadget);
		}

	    public ElviRa.EntityStorage.IEntity Entity {
			set { _modalGadgetMenuItem = (ModalGadgetMenuItem)value; }
		}
	}
}
