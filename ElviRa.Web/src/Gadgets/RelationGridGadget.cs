/*
 * Slim grid that listens to no sync channel, announces on RelationSync, and marks its wrapper
 * hide-when-empty.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    public class RelationGridGadget : SlimGridGadget {
        protected override string SyncChannelToListenTo {
            get { return null; }
        }

        protected override string SyncChannelToAnnounceTo {
            get { return "RelationSync"; }
        }

        protected override V1Div CreateGadgetWrapper(GridTable table, bool hasResults, Gadget filter, Paging paging) {
            var container = base.CreateGadgetWrapper(table, hasResults, filter, paging);
            // The class is added to whatever wrapper the base builds, whether or not there are
            // results.
            container.AddClass("hide-when-empty");
            return container;
        }

        ///<summary>
        /// A space efficient led grid
        ///</summary>
        public RelationGridGadget() { }
    }
}
