/*
 * A page layout controller that always hides the sidebar and the project bar.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class BarePageLayoutController : BasePageLayoutController<BarePageLayout>, MetaRender.IBarePageLayoutController
    {
        public override bool HideSidebar { get { return true; } }
        public override bool HideProjectBar { get { return true; } }
    }
}
