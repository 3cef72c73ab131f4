/*
 * Page layout controller with flags to hide the sidebar and the project bar.
 */
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public interface IDefaultPageLayoutController : IPageLayoutController
    {
        bool HideSidebar { get; }        
        bool HideProjectBar { get; }
    }
}
