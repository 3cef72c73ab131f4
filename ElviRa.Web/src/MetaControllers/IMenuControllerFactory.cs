/*
 * Gets a menu controller of type T by menu id and nav type; the current page is optional and
 * defaults to null.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public interface IMenuControllerFactory
    {
        T Get<T>(string menuId, string navType, UIMeta.Page currentPage = null) where T : IMenuController;
    }
}
