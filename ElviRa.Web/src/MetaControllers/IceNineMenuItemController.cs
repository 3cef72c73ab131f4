/*
 * Turns a menu item that names an MVC action and controller into a URL through the injected URL
 * helper. The Entity setter must run before GetUrl or DisplayMode, since both read MenuItem.
 */
using ElviRa.Web.Helpers;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class IceNineMenuItemController : IMenuItemController, INeedEntity
    {
        private IUrlHelper UrlHelper { get; }
        private IceNineMenuItem MenuItem { get; set; }

        public ElviRa.EntityStorage.IEntity Entity
        {
            // The cast throws InvalidCastException if the entity is not an IceNineMenuItem.
            set { MenuItem = (IceNineMenuItem)value; }
        }

        public IceNineMenuItemController(IUrlHelper urlHelper)
        {
            UrlHelper = urlHelper;
        }

        public string GetUrl()
        {
            return UrlHelper.Action(MenuItem.Action, MenuItem.Controller);
        }

        public DisplayMode DisplayMode => MenuItem.DisplayMode;
    }
}
