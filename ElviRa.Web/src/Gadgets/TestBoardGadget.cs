/*
 * Specializes the shared task and test board base for Test assets, mirroring the task board with
 * Test attributes, the TestBoard route and the test tracking predicate. The constructor hands the
 * test board service and TestBoardColorService to the same base slots the task board fills with
 * its task services. Apart from the room-dependent resize path and the per-asset tracking check,
 * every override returns a constant.
 */
using System.Collections.Generic;
using ElviRa.Web.Util;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Predicates;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
	public class TestBoardGadget : TaskTestBoardGadgetBase {
		protected override string NewCardUrl {
			// Targets the TestBoard controller's NewCard action and passes this gadget's path as
			// the gadgetPath route value.
			get { return _resolver.MvcAction("NewCard", "TestBoard", new { gadgetPath = GadgetPath }); }
		}

		/// <summary>
		/// The TestBoardColorService arrives under the parameter name taskBoardColorService and
		/// fills the same base slot that the task board's color service uses.
		/// </summary>
		public TestBoardGadget(IDataRetriever services, ILocalizer localizer, IStoryBoardService storyBoardService, IStoryBoardColorService storyBoardColorService, IColumnManager columnManager, ElviRa.Web.ControlManager.IControlManager controlManager, ITestBoardService testBoardService, TestBoardColorService taskBoardColorService, IUrlHelper helper, IFilterMeta filterMeta, IRollupStateService rollupStateService, IUrlResolver resolver, ConfigFilters.IConfigFilterService configFilterService, IAssetIconService assetIconService, ElviRa.Web.Config.FeatureToggles features)
			: base(services, localizer, storyBoardService, storyBoardColorService, columnManager, controlManager, testBoardService, taskBoardColorService, helper, filterMeta, rollupStateService, resolver, configFilterService, assetIconService, features) {
		}

		/// <summary>
		/// Test cards summarize their parent's tasks.
		/// </summary>
		protected override IEnumerable<string> SummaryColumnNames {
			// Unlike the task board, this returns a single summary column.
			get { return new[] { "TaskSummary" }; }
		}

		protected override string OwnerAttributeName {
			get { return "Test.Owners"; }
		}

		/// <summary>
		/// The result is the inverse of the TestTrackingIsOn predicate, as written.
		/// </summary>
		protected override bool IsTrackingEnabled(Asset asset) {
			var arguments = new PredicateArguments { Asset = asset };
			// The predicate is created from its path on each call, with an argument object that
			// holds only the asset.
			return !Predicate.CreatePredicate("Tracking/TestTrackingIsOn").Evaluate(arguments);
		}

		protected override IAssetType SecondaryWorkitemType {
			get { return Helper.ToAssetType("Test"); }
		}

		protected override string ColumnByAttributeDefinitionName {
			// Values of this attribute decide which column a test card falls into.
			get { return "Test.Status"; }
		}

		protected override string BoardName {
			get { return "TestBoard"; }
		}

		/// <summary>
		/// Resize state is stored separately for team rooms and the standup dashboard.
		/// </summary>
		protected override string BoardResizeResolverPath {
			get {
				// A null room context gives the standup dashboard path, and any room context gives
				// the team room path.
				return ContextManager.RoomContext.IsNull ? "Planning/IterationCommon/StandupDashboard/TestBoard/Resize/" : "TeamRoom/TestBoard/Resize/";
			}
		}
	}
}
