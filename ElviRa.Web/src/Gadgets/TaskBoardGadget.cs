/*
 * Specializes the shared task and test board base for Task assets by supplying the settings the
 * base class reads: the asset type shown on cards, the status attribute that picks a card's
 * column, the owner attribute, the summary columns and the route for creating a new card. The
 * constructor only forwards its services to the base, with the task board service and the task
 * color service filling the board-specific slots. Most values are constant strings. Only the
 * resize path depends on the current room context, and only the tracking check evaluates a
 * predicate for each asset.
 */
using System.Collections.Generic;
using ElviRa.Web.ControlManager;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
	public class TaskBoardGadget : TaskTestBoardGadgetBase {
		protected override string NewCardUrl {
			// Builds the URL for the TaskBoard controller's NewCard action, passing this gadget's
			// own path as the gadgetPath route value.
			get { return _resolver.MvcAction("NewCard", "TaskBoard", new { gadgetPath = GadgetPath }); }
		}

		public TaskBoardGadget(IDataRetriever services, ILocalizer localizer, IStoryBoardService storyBoardService, IStoryBoardColorService storyBoardColorService, IColumnManager columnManager, ElviRa.Web.ControlManager.IControlManager controlManager, ITaskBoardService taskBoardService, TaskBoardColorService taskBoardColorService, IUrlHelper helper, IFilterMeta filterMeta, IRollupStateService rollupStateService, IUrlResolver resolver, IConfigFilterService configFilterService, IAssetIconService assetIconService, ElviRa.Web.Config.FeatureToggles features)
			: base(services, localizer, storyBoardService, storyBoardColorService, columnManager, controlManager, taskBoardService, taskBoardColorService, helper, filterMeta, rollupStateService, resolver, configFilterService, assetIconService, features) {
		}

		/// <summary>
		/// Task cards summarize tests and the remaining to-do total.
		/// </summary>
		protected override IEnumerable<string> SummaryColumnNames {
			get { return new[] { "TestSummary", "ToDoTotal" }; }
		}

		protected override string OwnerAttributeName {
			get { return "Task.Owners"; }
		}

		/// <summary>
		/// The result is the inverse of the TaskTrackingIsOn predicate, as written.
		/// </summary>
		protected override bool IsTrackingEnabled(Asset asset) {
			// A new argument object is built on each call and holds only the asset being checked.
			var arguments = new PredicateArguments { Asset = asset };
			// The predicate is created from its path on every call.
			return !Predicate.CreatePredicate("Tracking/TaskTrackingIsOn").Evaluate(arguments);
		}

		protected override IAssetType SecondaryWorkitemType {
			// The type is resolved by name through Helper each time the property is read.
			get { return Helper.ToAssetType("Task"); }
		}

		protected override string ColumnByAttributeDefinitionName {
			// Values of this attribute decide which column a task card falls into.
			get { return "Task.Status"; }
		}

		protected override string BoardName {
			get { return "TaskBoard"; }
		}

		/// <summary>
		/// Resize state is stored separately for team rooms and the standup dashboard.
		/// </summary>
		protected override string BoardResizeResolverPath {
			get {
				// A null room context selects the standup dashboard path, and any room context
				// selects the team room path, so the two places keep separate resize state.
				return ContextManager.RoomContext.IsNull ? "Planning/IterationCommon/StandupDashboard/TaskBoard/Resize/" : "TeamRoom/TaskBoard/Resize/";
			}
		}
	}
}
