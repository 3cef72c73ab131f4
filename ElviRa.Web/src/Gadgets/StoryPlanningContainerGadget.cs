/*
 * Composes a container gadget from two inner gadgets, one resolved from a grid widget path and one
 * from a detail-view widget path. Both are appended, grid first, into a div that carries the
 * standard attributes. After they exist, their IDs and the asset type "Story" are stored in
 * Parameters, and a client initialization call is registered with this gadget's ID.
 */
using System.Linq;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets {
    public class StoryPlanningContainerGadget : Gadget {

        protected override ICompositeRenderable TopLevelElement {
            get {
                SetParameters();

                var result = new V1Div();
                AddStandardAttributes(result);

                Gadget gridgadget = GetInnerGadget("//Widgets/Details/StoryPlanningTaskTestCopyGrid/Gadget");

                Gadget storyplanninggadget = GetInnerGadget("//Widgets/Details/StoryPlanningDetailView/Gadget");

                result.Add(gridgadget);
                result.Add(storyplanninggadget);
                
                // These IDs are available only after both inner gadgets have been created, so this
                // step must follow their creation.
                Parameters["gridid"] = gridgadget.ID;
                Parameters["detailid"] = storyplanninggadget.ID;
                Parameters["AssetType"] = "Story";

                this.ScriptSite.RegisterScript("V1Next.Gadgets.WorkitemPlanner.Initialize(#)", ID);


                return result;
            }
        }

        /// <summary>
        /// False when the ShowGrid parameter is absent. The value is cast directly, so a stored
        /// non-bool throws InvalidCastException.
        /// </summary>
        public bool ShowGrid
        {
            get
            {
                var showGrid = false;
                if (Parameters.Contains("ShowGrid"))
                {
                    showGrid = (bool)Parameters["ShowGrid"];
                }
                return showGrid;
            }
        }

        /// <summary>
        /// Wraps the widget path in a fresh parameter set under the "gadget" key and returns the
        /// gadget it yields.
        /// </summary>
        private Gadget GetInnerGadget(string innerGadgetPath) {
            var gadgetParameters = new GadgetParameters();
            gadgetParameters["gadget"] = innerGadgetPath;
            return gadgetParameters.Gadget;
        }
    }
}
