/*
 * Builds a container holding a grid gadget and a detail gadget, each resolved from a fixed widget
 * path. It then passes their IDs and the asset type to a client-side planner initializer through
 * Parameters.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
	public class DefectPlanningContainerGadget : Gadget
	{
		protected override ICompositeRenderable TopLevelElement {
			get {
				SetParameters();
				V1Div container = new V1Div();
				AddStandardAttributes(container);

				Gadget gridGadget = GetInnerGadget("//Widgets/Details/DefectPlanningTaskTestCopyGrid/Gadget");
				Gadget detailGadget = GetInnerGadget("//Widgets/Details/DefectPlanningDetailView/Gadget");
				
				container.Add(gridGadget);
				container.Add(detailGadget);
				
				// These entries are written before the initializer script is registered against
				// this gadget's ID.
				Parameters["gridid"] = gridGadget.ID;
				Parameters["detailid"] = detailGadget.ID;
				Parameters["AssetType"] = "Defect";
				
				ScriptSite.RegisterScript("V1Next.Gadgets.WorkitemPlanner.Initialize(#)", ID);
				return container;
			}
		}

		public bool ShowGrid {
			get {
				// Defaults to false when the ShowGrid parameter is absent; a present value must be
				// a boxed bool, or the cast throws.
				bool showGrid = false;
				if (Parameters.Contains("ShowGrid")) {
					showGrid = (bool)Parameters["ShowGrid"];
				}
				return showGrid;
			}
		}

		/// <summary>
		/// Builds a fresh parameter set whose only entry is the gadget path, and lets that set
		/// produce the gadget instance.
		/// </summary>
		private Gadget GetInnerGadget(string innerGadgetPath) {
			GadgetParameters gridParameters = new GadgetParameters();
			gridParameters["gadget"] = innerGadgetPath;
			return gridParameters.Gadget;
		}
	}
}
