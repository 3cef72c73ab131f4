/*
 * Renders an IceNine entity by handing the controller and action from the controller's
 * MvcRoutingInfo to an IceNineViewRenderer, and defines ActionMenuQuickDisplay, an immutable pair
 * of a label and a force flag.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.IceNine;
using ElviRa.Web.IceNine.Shim;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaRender {
    public class IceNineEntityRenderer : BaseReversingRenderer<IceNineEntityController> {
        public IceNineEntityRenderer(string id) : base(id) {}

        protected override void InternalRender(HtmlTextWriter writer) {
            IceNineEntity ice = Controller.MvcRoutingInfo;

            new IceNineViewRenderer(ice.Controller, ice.Action).Render(writer);
        }
    }

    public class ActionMenuQuickDisplay {
        public readonly string Label;
        public readonly bool Force;

        /// <summary>
        /// The title argument is stored as Label.
        /// </summary>
        public ActionMenuQuickDisplay(string title, bool force) {
            Force = force;
            Label = title;
        }
    }
} 
