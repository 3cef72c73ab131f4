/*
 * Grid gadget using GridSettings whose expand state defaults to true through an overridden
 * DefaultExpandState.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(GridSettings))]
    public class SlimGridGadget : GridGadget {
        protected override bool DefaultExpandState {
            get { return true; }
        }

        ///<summary>
        /// A space efficient led grid
        ///</summary>
        public SlimGridGadget() { }
    }
}
