/*
 * Menu item that gives its URL and display mode.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public interface IMenuItemController : IMetaController
    {
        string GetUrl();
        DisplayMode DisplayMode { get; }
    }
}
