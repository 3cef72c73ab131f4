/*
 * Turns a popup menu item entity into a URL that opens the item's page in a new window, optionally
 * with a tab menu.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class EntityPagePopupMenuItemController : IMenuItemController, INeedEntity
    {

        private IUrlResolver UrlResolver { get; }

        private EntityPagePopupMenuItem MenuItem { get; set; }
        /// <summary>
        /// The entity set here must be an EntityPagePopupMenuItem, or the cast throws
        /// InvalidCastException; GetUrl needs it set first.
        /// </summary>
        public IEntity Entity { set { MenuItem = (EntityPagePopupMenuItem)value; } }
        public EntityPagePopupMenuItemController(IUrlResolver urlResolver)
        {
            UrlResolver = urlResolver;
        }

        public string GetUrl()
        {
            var url = new V1Url();
            url.SetParameter("menu", MenuItem.Page.ID);
            // The tabmenu parameter is added only when the item names a tab menu.
            if (MenuItem.TabMenu != null) url.SetParameter("tabmenu", MenuItem.TabMenu);
            return url.ToString();
        }

        public DisplayMode DisplayMode => DisplayMode.NewWindow;
    }
}
