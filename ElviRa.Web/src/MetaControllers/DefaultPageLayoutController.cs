/*
 * A page layout controller that takes its sidebar and project bar flags from the layout entity.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class DefaultPageLayoutController : BasePageLayoutController<DefaultPageLayout>, IDefaultPageLayoutController
    {
        public override bool HideSidebar { get { return _layout.HideSidebar; } }
        public override bool HideProjectBar { get { return _layout.HideProjectBar; } }
    }
}
