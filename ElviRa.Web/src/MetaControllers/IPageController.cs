/*
 * Menu item for a page, giving its visibility and layout renderer.
 */
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaControllers
{
    public interface IPageController : IMenuItemController
    {
        bool IsVisible { get; }
        IPageLayoutRenderer Layout { get; }
    }
}
