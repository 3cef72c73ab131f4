/*
 * Serves the release scheduling page and the partial views, JSON endpoints and POST actions its
 * client-side script calls. Page puts action URLs, the selected scope and team, and serialized
 * scope/team data into ViewData; the client then fetches summaries, buckets, team lists, progress
 * bars and goal grids from the other actions. Selections are kept in filter resolvers, which write
 * and read saved filter values. Most resolvers switch between planning-room and plain-planning
 * variants depending on whether a room context is set. The transfer actions and the
 * orphaned-workitem views share one saved value: the list of other items moved by the last
 * transfer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.ReleaseScheduling;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ReleaseScheduling;
using ElviRa.Web.Models.ReleasePlanning;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
	/// <summary>
	/// Receives its services by constructor injection; IFilterMeta is resolved from the service
	/// locator instead.
	/// </summary>
	public class ReleaseSchedulingController : IceNineController
	{
		private readonly IReleaseSchedulingService _releaseSchedulingService;
		private readonly ITeamReleaseSchedulingService _teamReleaseSchedulingService;
		private readonly IContextManager _contextManager;
		private readonly IUserSettingsService _userSettings;
		private readonly IMappedLocalizationsBuilder _localizationsBuilder;
		/// <summary>
		/// Resolved once per controller instance; used to decide whether a transferred asset can
		/// have orphaned children to report.
		/// </summary>
		private readonly IAssetType _epicAssetType = Helper.ToAssetType("Epic");
		/// <summary>
		/// Deferred so that IFilterMeta is only resolved from the locator when a resolver property
		/// is first read.
		/// </summary>
		private readonly Lazy<IFilterMeta> _filterMeta;
		private readonly IGoalStyleSettingManager _goalStyleSettingManager;
		private readonly IJsonSerializer _jsonSerializer;
		private readonly IEndowObjects _endowmentService;

		public ReleaseSchedulingController(
		                                    IReleaseSchedulingService releaseSchedulingService,
		                                    ITeamReleaseSchedulingService teamReleaseSchedulingService,
		                                    IContextManager contextManager,
		                                    IJsonSerializer jsonSerializer,
		                                    IEndowObjects endowmentService,
		                                    IUserSettingsService userSettings,
		                                    IMappedLocalizationsBuilder localizationsBuilder,
		                                    IGoalStyleSettingManager goalStyleSettingManager)
		{
			_releaseSchedulingService = releaseSchedulingService;
			_teamReleaseSchedulingService = teamReleaseSchedulingService;
			_contextManager = contextManager;
			_jsonSerializer = jsonSerializer;
			_endowmentService = endowmentService;
			_userSettings = userSettings;
			_localizationsBuilder = localizationsBuilder;
			_goalStyleSettingManager = goalStyleSettingManager;
			_filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
		}

		/// <summary>
		/// Reading this the first time runs the locator resolve set up in the constructor; later
		/// reads reuse the same instance.
		/// </summary>
		private IFilterMeta FilterMeta
		{
			get { return _filterMeta.Value; }
		}

		/// <summary>
		/// Each resolver property builds a new resolver on every read. When a room context is set
		/// it uses the planning-room branch, otherwise the release-planning branch, so saved values
		/// are kept apart per context.
		/// </summary>
		private IFilterResolver ScopeFilterResolver
		{
			get
			{
				return _contextManager.RoomContext != Oid.Null ?
					ResolverManager.PlanningRoom.ReleaseSchedulingList.Scope(FilterMeta) :
					ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Scope(FilterMeta);
			}
		}

		private IFilterResolver TeamFilterResolver
		{
			get
			{
				return _contextManager.RoomContext != Oid.Null ?
					ResolverManager.PlanningRoom.ReleaseSchedulingList.Team(FilterMeta) :
					ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Team(FilterMeta);
			}
		}

		/// <summary>
		/// Holds the scope the list is currently filtered to. Bucket and TeamSummary compare
		/// against it to mark the active entry.
		/// </summary>
		private IFilterResolver CalculatedScopeFilterResolver
		{
			get
			{
				return _contextManager.RoomContext != Oid.Null ?
					ResolverManager.PlanningRoom.ReleaseSchedulingList.CalculatedScope(FilterMeta) :
					ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.CalculatedScope(FilterMeta);
			}
		}
		/// <summary>
		/// The four orphaned-workitem resolvers use the release-planning branch whatever the room
		/// context.
		/// </summary>
		private IFilterResolver OrphanedParentScopeResolver
		{
			get
			{
				return ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.ParentScope(FilterMeta);
			}
		}
		private IFilterResolver OrphanedParentTeamResolver
		{
			get
			{
				return ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.ParentTeam(FilterMeta);
			}
		}
		private IFilterResolver OrphanedRootEpicResolver
		{
			get
			{
				return ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.RootEpic(FilterMeta);
			}
		}
		/// <summary>
		/// Written by the transfer actions and read by the orphaned-workitem views to tell whether
		/// anything else moved along with the asset.
		/// </summary>
		private IFilterResolver TransferredSubsResolver
		{
			get
			{
				return ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.OrphanedWorkitems.TransferredSubs(FilterMeta);
			}
		}

		/// <summary>
		/// The goals resolvers switch on room context, matching the gadget path that Goals picks.
		/// </summary>
		private IFilterResolver GoalsByTeamTeamResolver
		{
			get
			{
				return _contextManager.RoomContext != Oid.Null ?
					ResolverManager.PlanningRoom.ReleaseScheduling.GoalsByTeam.Team(FilterMeta) :
					ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByTeam.Team(FilterMeta);
			}
		}

		private IFilterResolver GoalsByTeamParentScopeResolver
		{
			get
			{
				return _contextManager.RoomContext != Oid.Null ?
					ResolverManager.PlanningRoom.ReleaseScheduling.GoalsByTeam.ParentScope(FilterMeta) :
					ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByTeam.ParentScope(FilterMeta);
			}
		}

		private IFilterResolver GoalsByScopeParentScopeResolver
		{
			get
			{
				return _contextManager.RoomContext != Oid.Null ?
					ResolverManager.PlanningRoom.ReleaseScheduling.GoalsByScope.ParentScope(FilterMeta) :
					ResolverManager.Planning.ReleasePlanning.ReleaseScheduling.GoalsByScope.ParentScope(FilterMeta);
			}
		}

		[EstablishRoomContext]
		public ActionResult Page()
		{
			// Taken from the context token, while primaryScopeToken below comes from
			// PrimaryScopeContext.Token; the two are stored under different ViewData keys.
			string scopeOid = _contextManager.PrimaryScopeContextToken;
			ViewData["progressBarLink"] = Url.Action("HtmlProgressBar");
			ViewData["moveToCurrentScopeLink"] = Url.Action("TransferAssetToScope");
			ViewData["moveToCurrentScopeAndTeamLink"] = Url.Action("TransferAssetToScopeAndTeam");
			ViewData["moveToCurrentScopeAndGoalLink"] = Url.Action("TransferAssetToScopeAndGoal");
			ViewData["summaryInfoListLink"] = Url.Action("SummaryInfoList");
			ViewData["secondaryDetailsLink"] = Url.Action("SecondaryDetails");
			ViewData["teamListLink"] = Url.Action("TeamList");
			ViewData["orphanedWorkItemsByScopeLink"] = Url.Action("OrphanedWorkitemsByScope");
			ViewData["orphanedWorkItemsByTeamLink"] = Url.Action("OrphanedWorkitemsByTeam");
			ViewData["orphanedWorkItemsByScopeAndTeamLink"] = Url.Action("OrphanedWorkitemsByScopeAndTeam");
			// A value of "-" means no selection. For the scope, that falls back to the primary
			// scope below.
			string selectedTeamOid = TeamFilterResolver.LoadValue();
			string selectedScopeFilter = ScopeFilterResolver.LoadValue();
			ViewData["selectedTeamOid"] = selectedTeamOid;
			//this is the current project
			var primaryScopeToken = _contextManager.PrimaryScopeContext.Token; ;
			//this is the selected project
			var scopeToken = selectedScopeFilter == "-" ? primaryScopeToken : selectedScopeFilter;
			// Example: a saved scope filter of "-" selects the primary scope token, and any other
			// value is used as is.
			ViewData["selectedScopeOid"] = scopeToken;

			// Performance is only fetched when a real team is selected and the scope filter is not
			// the null token. A "-" scope filter still qualifies and uses the primary scope.
			if (selectedTeamOid != "-" && selectedTeamOid != Oid.Null.Token && selectedScopeFilter != Oid.Null.Token)
			{
				var scopeTeamPerformance = _releaseSchedulingService.GetScopeTeamPerformance(scopeToken, selectedTeamOid);
				ViewData["scopeTeamPerformance"] = scopeTeamPerformance;
			}

			ViewData["primaryScopeOid"] = primaryScopeToken;
			ViewData["scopeOid"] = scopeOid;
			var scopesWithTeams = _releaseSchedulingService.GetScopesAndTeamsList(scopeOid);

			// Sends the client only tokens: each scope with the list of its team tokens.
			var scopesForJson = scopesWithTeams.Select(dto => new ScopeWithTeamsData
			{
				oidToken = dto.AssetOidToken,
				teams = dto.Teams.Select(team => team.AssetOidToken).ToList()
			});
			ViewData["scopesJSON"] = _jsonSerializer.Serialize(scopesForJson, JsonSerializerStyle.MvcStyle);

			// The same team can appear under several scopes. DistinctOn keeps ToDictionary from
			// throwing on a duplicate key. Example: A has T1,T2 and B has T2, giving keys T1,T2.
			var teamsForJson = scopesWithTeams.SelectMany(scopeAndTeam => scopeAndTeam.Teams).DistinctOn(team => team.AssetOidToken)
				.Select(team => new { oidToken = team.AssetOidToken, name = team.Name }).ToDictionary(team => team.oidToken);
			ViewData["teamsJSON"] = _jsonSerializer.Serialize(teamsForJson, JsonSerializerStyle.MvcStyle);

			ViewData["scopesWithTeams"] = scopesWithTeams;
			// Objectives are shown only under the modern goal style setting.
			ViewData["showObjectives"] = _goalStyleSettingManager.GoalStyleSetting == GoalStyle.Modern;
			ViewData["localizationStateAtom"] = _jsonSerializer.Serialize(GetLocalizationStateAtom(), JsonSerializerStyle.MvcStyle);
			ViewData["urlStateAtom"] = _jsonSerializer.Serialize(GetUrlStateAtom(scopeOid), JsonSerializerStyle.MvcStyle);

			string setFilterLink;

			// Without a room context the release-planning gadget path is used and filter links
			// carry no config. Inside a room, the room token is passed as config and the view is
			// wrapped with WithScriptSite.
			if(_contextManager.RoomContext == Oid.Null)
			{
				ViewData["releaseSchedulingListGadgetPath"] = "//Gadgets/ReleasePlanning/ReleaseScheduling/List";
				setFilterLink = Url.Action("Set", "Filter", new { id = ScopeFilterResolver.Name });
				ViewData["setFilterLink"] = setFilterLink;
				ViewData["setTeamFilterLink"] = Url.Action("Set", "Filter", new { id = TeamFilterResolver.Name });
			}
			else
			{
				ViewData["releaseSchedulingListGadgetPath"] = "//Gadgets/PlanningRoom/ReleaseScheduling/List";
				setFilterLink = Url.Action("Set", "Filter", new { id = ScopeFilterResolver.Name, config = _contextManager.RoomContext.Token });
				ViewData["setFilterLink"] = setFilterLink;
				ViewData["setTeamFilterLink"] = Url.Action("Set", "Filter", new { id = TeamFilterResolver.Name, config = _contextManager.RoomContext.Token });
				return WithScriptSite(View());
			}

			return View();
		}

		/// <summary>
		/// URLs the client script uses to load scope tabs. Goals gets the room token as config when
		/// inside a room, and AllSummaries is bound to the given scope.
		/// </summary>
		private IDictionary<string, string> GetUrlStateAtom(string scopeOidToken)
		{
			return new Dictionary<string, string>
			{
				{"scopeAssets", Url.Action("SecondaryDetails")},
				{"scopeTeams", Url.Action("TeamList")},
				{"scopeGoals", _contextManager.RoomContext == Oid.Null ? Url.Action("Goals") : Url.Action("Goals", new { config = _contextManager.RoomContext.Token })},
				{"allScopeStats", Url.Action("AllSummaries", new { scope = scopeOidToken })},
				{"emptyTeamSummary", Url.Action("EmptyTeamSummary")},
				{"scopeTeamPerformance", Url.Action("ScopeTeamPerformance")}
			};
		}

		/// <summary>
		/// Lists the localization keys the client needs, shaped by the builder for the client
		/// state.
		/// </summary>
		private object GetLocalizationStateAtom()
		{
			return _localizationsBuilder.GetStateAtomShape(new[]
			{
				"ReleaseScheduling'ScopeDetails'Tab'Stats",
				"ReleaseScheduling'ScopeDetails'Tab'Assets",
				"ReleaseScheduling'ScopeDetails'Tab'Assets'Disabled",
				"ReleaseScheduling'ScopeDetails'Tab'Teams",
				"ReleaseScheduling'ScopeDetails'Tab'Goals",
				"ReleaseScheduling'Link'Find Team",
				"ReleaseScheduling'ScopeObjectivesHeading",
				"ReleaseScheduling'TeamObjectivesHeading",
				"Team",
				"ReleaseScheduling'NoTeamSelected",
				"ReleaseScheduling'SelectTeamHint",
				"ReleaseScheduling'Performance"
			});
		}

		/// <summary>
		/// Only epics are checked for orphans; any other asset type returns an empty result instead
		/// of null. The saved list drops the asset itself. Example: transferred E1,S1,S2 with asset
		/// E1 saves "S1,S2".
		/// </summary>
		private ReleaseSchedulingMovingWorkitems GetOrphansForScope(string assetOidToken, IEnumerable<ReleaseSchedulingWorkitem> transferred)
		{
			ReleaseSchedulingMovingWorkitems orphansForScope = null;
			if (Helper.ToOid(assetOidToken).AssetType.Is(_epicAssetType))
			{
				orphansForScope = _releaseSchedulingService.GetOrphansForScope(assetOidToken);
			}
			TransferredSubsResolver.SaveValue(string.Join(",", transferred.Select(x => x.OidToken).Where(x => x != assetOidToken)));
			return orphansForScope ?? new ReleaseSchedulingMovingWorkitems();
		}

		/// <summary>
		/// Same rules as GetOrphansForScope, but the result also carries team data for the
		/// scope-and-team transfer.
		/// </summary>
		private ReleaseSchedulingMovingWorkitemsWithTeams GetOrphansForScopeAndTeam(string assetOidToken, IEnumerable<ReleaseSchedulingWorkitem> transferred)
		{
			ReleaseSchedulingMovingWorkitemsWithTeams orphansForScopeAndTeam = null;
			if (Helper.ToOid(assetOidToken).AssetType.Is(_epicAssetType))
			{
				orphansForScopeAndTeam = _releaseSchedulingService.GetOrphansForScopeAndTeam(assetOidToken);
			}
			TransferredSubsResolver.SaveValue(string.Join(",", transferred.Select(x => x.OidToken).Where(x => x != assetOidToken)));
			return orphansForScopeAndTeam ?? new ReleaseSchedulingMovingWorkitemsWithTeams();
		}

		/// <summary>
		/// The service performs the move and returns the items moved. The response is the orphan
		/// data the client uses to offer the follow-up views.
		/// </summary>
		[HttpPost]
		public JsonResult TransferAssetToScope(TransferToScopeAndTeamModel transferModel)
		{
			var transferred = _releaseSchedulingService.TransferAssetToScope(transferModel.Asset, transferModel.Scope);
			return Json(GetOrphansForScope(transferModel.Asset, transferred));
		}

		[HttpPost]
		public JsonResult TransferAssetToScopeAndTeam(TransferToScopeAndTeamModel transferModel)
		{
			var transferred = _releaseSchedulingService.TransferAssetToScopeAndTeam(transferModel);
			return Json(GetOrphansForScopeAndTeam(transferModel.Asset, transferred));
		}

		/// <summary>
		/// Goal transfers report orphans in the scope-only shape, like TransferAssetToScope.
		/// </summary>
		[HttpPost]
		public JsonResult TransferAssetToScopeAndGoal(TransferToScopeAndGoalModel transferModel)
		{
			var transferred = _releaseSchedulingService.TransferAssetToScopeAndGoal(transferModel);
			return Json(GetOrphansForScope(transferModel.Asset, transferred));
		}

		/// <summary>
		/// Saves the scope, team and root epic into the orphaned-workitem resolvers before
		/// rendering. First expects at least one scope and throws on an empty list, while a missing
		/// team yields null.
		/// </summary>
		[HttpGet]
		public PartialViewResult OrphanedWorkitemsByScopeAndTeam(string epic, string scope, string team)
		{
			var mw = _releaseSchedulingService.GetOrphansForScopeAndTeam(epic);
			OrphanedParentTeamResolver.SaveValue(team);
			OrphanedParentScopeResolver.SaveValue(scope);
			OrphanedRootEpicResolver.SaveValue(epic);
			ViewData["epic"] = mw;
			// True only when the last transfer saved a non-empty list of other moved items.
			ViewData["WereItemsTransferred"] = !string.IsNullOrEmpty(TransferredSubsResolver.LoadValue());
			ViewData["scope"] = mw.Scope.First();
			ViewData["team"] = mw.Team.FirstOrDefault();
			ViewData["uniteWorkitemsToScopeAndTeamLink"] = Url.Action("UniteWorkitemsToScopeAndTeam");
			ViewData["uniteWorkitemsToScopeLink"] = Url.Action("UniteWorkitemsToScope");
			ViewData["uniteWorkitemsToTeamLink"] = Url.Action("UniteWorkitemsToTeam");
			return PartialView("orphaned-workitems-scope-team");
		}

		[HttpGet]
		public PartialViewResult OrphanedWorkitemsByScope(string epic, string scope)
		{
			// Reuses the scope-and-team query and reads only its scope side.
			var mw = _releaseSchedulingService.GetOrphansForScopeAndTeam(epic); //team doesn't matter here
			OrphanedParentScopeResolver.SaveValue(scope);
			OrphanedRootEpicResolver.SaveValue(epic);
			ViewData["epic"] = mw;
			ViewData["WereItemsTransferred"] = !string.IsNullOrEmpty(TransferredSubsResolver.LoadValue());
			ViewData["scope"] = mw.Scope.First();
			ViewData["uniteWorkitemsLink"] = Url.Action("UniteWorkitemsToScope");
			return PartialView("orphaned-workitems-scope");
		}

		/// <summary>
		/// Does not save a parent scope; only the team and the root epic are stored.
		/// </summary>
		[HttpGet]
		public PartialViewResult OrphanedWorkitemsByTeam(string epic, string team)
		{
			var mw = _releaseSchedulingService.GetOrphansForScopeAndTeam(epic);
			OrphanedParentTeamResolver.SaveValue(team);
			OrphanedRootEpicResolver.SaveValue(epic);
			ViewData["epic"] = mw;
			ViewData["WereItemsTransferred"] = !string.IsNullOrEmpty(TransferredSubsResolver.LoadValue());
			ViewData["team"] = mw.Team.FirstOrDefault();
			ViewData["uniteWorkitemsLink"] = Url.Action("UniteWorkitemsToTeam");
			return PartialView("orphaned-workitems-team");
		}

		/// <summary>
		/// These POST actions return no content and pass the ids straight to the service.
		/// </summary>
		[HttpPost]
		public void UniteWorkitemsToScopeAndTeam(string epic, string scope, string team)
		{
			_releaseSchedulingService.UniteWorkitemsToScopeAndTeam(epic, scope, team);
		}

		[HttpPost]
		public void UniteWorkitemsToTeam(string epic, string team)
		{
			_releaseSchedulingService.UniteWorkitemsToTeam(epic, team);
		}

		[HttpPost]
		public void UniteWorkitemsToScope(string epic, string scope)
		{
			_releaseSchedulingService.UniteWorkitemsToScope(epic, scope);
		}

		/// <summary>
		/// Combines the given summary with the service's feature switches so the view can hide
		/// team, goal or epic parts.
		/// </summary>
		public PartialViewResult SummaryInfo(SummaryInfo summaryInfo)
		{
			var viewModel = new SummaryInfoViewModel()
								{
									SummaryInfo = summaryInfo,
									AreTeamsEnabled = _releaseSchedulingService.AreTeamsEnabled,
									AreGoalsEnabled = _releaseSchedulingService.AreGoalsEnabled,
									AreEpicsEnabled = _releaseSchedulingService.AreEpicsEnabled,
									HasWorkitems = summaryInfo.HasWorkitems
								};

			return PartialView("summary", viewModel);
		}

		/// <summary>
		/// isActiveTeamFilter reports whether the team filter differs from its default, through
		/// HasChanged, and not whether it matches this bucket.
		/// </summary>
		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
		public PartialViewResult Bucket(SummaryInfo summaryInfo)
		{
			ViewData["summaryInfo"] = summaryInfo;
			ViewData["isActiveFilter"] = summaryInfo.ScopeOid == CalculatedScopeFilterResolver.LoadValue();
			ViewData["isActiveTeamFilter"] = TeamFilterResolver.HasChanged();
			ViewData["isCurrentScope"] = (summaryInfo.ScopeOid == _contextManager.PrimaryScopeContextToken);

			BucketViewModel viewModel = _releaseSchedulingService.GetBucket(summaryInfo.ScopeOid);
			ViewData["bucket"] = viewModel;

			return PartialView("bucket");
		}

		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
		public PartialViewResult SummaryInfoList(ReleaseSchedulingUIState uiState)
		{
			// Summaries are built for each bucket under the given scope. Relative bar sizes are
			// set only among summaries that have at least one real progress bar.
			IList<SummaryInfo> summaryInfos = _releaseSchedulingService.GetSummaryBits(
				_releaseSchedulingService.GetBucketList(uiState.scope));

			_releaseSchedulingService.SetRelativeProgressBarSizes(summaryInfos.Where(IsNotNullProgressBarViewModel).ToList());

			// The current scope is summarized separately. Its planning level picks the label for a
			// new child.
			SummaryInfo currentScopeSummary = _releaseSchedulingService.GetSummaryBits(uiState.scope);
			ViewData["currentScopeBucket"] = currentScopeSummary;
			ViewData["newChildName"] = _releaseSchedulingService.GetNextPlanningLevelName(currentScopeSummary.PlanningLevel);
			ViewData["summaryInfos"] = summaryInfos;
			ViewData["uiState"] = uiState;

			// Config for the quick-add project modal: a centered template with four buttons, each
			// given a label key, a client command and a button class.
			var addProjectModalConfig = new
			                     	{
			                     		title = Locator.Resolve<ILocalizer>().Resolve("Scope"),
			                     		templateName = "CenterScreen",
			                     		dataConfig = "scope",
			                     		buttons = new object[]	{
															new
			                     									{
			                     										labelResolverKey = "Link'Save",
			                     										command = "V1.Gadgets.Detail.SaveAndRefresh",
			                     										buttonClassType = ButtonClass.ButtonType.confirm.ClassName
			                     									},
															new
			                     									{
			                     										labelResolverKey = "Link'Save and New",
			                     										command = "V1.Gadgets.Detail.SaveAndNew",
																		shortcutKey = 13,
			                     										buttonClassType = ButtonClass.ButtonType.confirm.ClassName
															        },
															new
			                     									{
			                     										labelResolverKey = "Link'Save and View",
			                     										command = "V1.Gadgets.Detail.SaveAndView",
			                     										buttonClassType = ButtonClass.ButtonType.confirm.ClassName
															       },
															new
			                     									{
			                     										labelResolverKey = "Link'Cancel",
			                     										command = "V1.Gadgets.Detail.CancelModal",
																		shortcutKey = 27,
			                     										buttonClassType = ButtonClass.ButtonType.cancel.ClassName
			                     									}
			                     								}
			                     	};
			var addProjectModalConfigJson = addProjectModalConfig.ToJsonString();

			// The JSON config is URL-escaped because it is placed in a query string, so its quotes
			// and braces must not break the URL.
			ViewData["addProjectUrl"] =
				"contextmodal:" + "/Gadgets/ReleasePlanning/ReleaseScheduling/List/QuickAddProject" +
				"?oid=" + currentScopeSummary.ScopeOid +
				"&config=" + Uri.EscapeDataString(addProjectModalConfigJson);

			ViewData["areEpicsEnabled"] = _releaseSchedulingService.AreEpicsEnabled;
			return PartialView("summary-info-list");
		}

		/// <summary>
		/// Appends the scope itself to its bucket list so one view shows it with its children. The
		/// scope is left out of relative sizing, so only the children are sized against each other.
		/// </summary>
		public PartialViewResult AllSummaries(string scope)
		{
			IList<SummaryInfo> summaryInfos = _releaseSchedulingService.GetSummaryBits(
				_releaseSchedulingService.GetBucketList(scope).Concat(new[] { scope }));

			_releaseSchedulingService.SetRelativeProgressBarSizes(
				summaryInfos.Where(IsNotNullProgressBarViewModel).Where(si => si.ScopeOid != scope));
			return PartialView("all-summaries", summaryInfos);
		}

		/// <summary>
		/// A summary counts when either its estimate or its swag bar is not a
		/// NullRelativeProgressBar.
		/// </summary>
		private bool IsNotNullProgressBarViewModel(SummaryInfo si)
		{
			return !(si.EstimateProgressBar is NullRelativeProgressBar) ||
			       !(si.SwagProgressBar is NullRelativeProgressBar);
		}

		/// <summary>
		/// Visibility of each asset type is checked per request and passed with the details so the
		/// view can hide tabs.
		/// </summary>
		public PartialViewResult SecondaryDetails(string scope)
		{
			ViewData["assets"] = new Visiblity()
			{
				EpicsVisible = Helper.ToAssetType("Epic").IsVisible(),
				StoriesVisible = Helper.ToAssetType("Story").IsVisible(),
				DefectsVisible = Helper.ToAssetType("Defect").IsVisible(),
				TestSetsVisible = Helper.ToAssetType("TestSet").IsVisible(),
			};
			ViewData["details"] = _releaseSchedulingService.GetSummaryDetails(scope);
			return PartialView("secondary-details");
		}

		/// <summary>
		/// Builds the team listing for a scope and adds empty entries for requested teams that have
		/// no scheduled work. A null teams list counts as empty. Example: teams T1,T3 with
		/// scheduled T1,T2 gives T3.
		/// </summary>
		public JsonResult TeamList(string scope, List<string> teams)
		{
			IList<ITeamWorkAdapter> details = _teamReleaseSchedulingService.GetTeamListing(scope);
			ViewData["scope"] = scope;
			ViewData["details"] = details;

			// Adapters whose token is the literal "NULL" are left out of the scheduled set.
			var scheduledTeamWorkAdapters = details.Where(each => each.OidToken != "NULL");

			var unassignedTeamNames =
				(teams ?? Enumerable.Empty<string>()).Where(
					team => scheduledTeamWorkAdapters.All(stwa => stwa.OidToken != team));

			var unassignedTeams = _endowmentService.Endow(unassignedTeamNames).With<IBuildAViewModel<IEnumerable<EmptyTeamWorkAdapter>
				>>().Build();
			ViewData["unassignedTeams"] = unassignedTeams;

			// One exclusion clause per scheduled team, serialized for the client.
			var teamFilters = scheduledTeamWorkAdapters.Select(each => "ID!='" + each.OidToken + "'");
			ViewData["teamFilters"] = _jsonSerializer.Serialize(teamFilters, JsonSerializerStyle.WebApiStyle);

			// Renders the Razor view to a string so it can be sent inside JSON with the list of
			// teams shown.
			var html = RazorUtility.GetRazorViewAsString(ViewData, "~/Views/ReleaseScheduling/team-list.cshtml");

			return new JsonNetResult(new
			{
				html,
				teamsInView = details.Select(team => team.OidToken).Where(teamOidToken => teamOidToken != Oid.Null.Token)
			});
		}

		public JsonResult ScopeTeamPerformance(string scope, string team)
		{
			return Json(_releaseSchedulingService.GetScopeTeamPerformance(scope, team));
		}

		/// <summary>
		/// Renders a placeholder summary from the token and name alone, with no service call.
		/// </summary>
		public PartialViewResult EmptyTeamSummary(string teamOidToken, string teamName)
		{
			ViewData["teamOid"] = teamOidToken;
			ViewData["teamTitle"] = teamName;
			return PartialView("empty-team-summary");
		}

		/// <summary>
		/// The team is marked active only if it is in the team filter and its scope equals the
		/// calculated scope filter.
		/// </summary>
		public ActionResult TeamSummary(ITeamWorkAdapter adapter)
		{
			ViewData["team"] = adapter;
			ViewData["estimateProgressBar"] = adapter.EstimateProgressBar;
			ViewData["swagProgressBar"] = adapter.SwagProgressBar;
			var isActiveTeam = IsActiveTeam(adapter);
			ViewData["isActiveFilter"] = isActiveTeam && adapter.ScopeOid == CalculatedScopeFilterResolver.LoadValue();
			var hovers = _teamReleaseSchedulingService.GetTeamBarHovers(adapter, _userSettings);
			ViewData["estimateHover"] = hovers.Item1;
			ViewData["swagHover"] = hovers.Item2;
			return PartialView("team-summary");
		}

		/// <summary>
		/// Uses a substring test on the raw saved team value. A null value gives false.
		/// </summary>
		private bool IsActiveTeam(ITeamWorkAdapter adapter)
		{
			var familyTeamsCSV = TeamFilterResolver.LoadValue();
			var isActiveTeam = false;
			if (familyTeamsCSV != null)
			{
				isActiveTeam = familyTeamsCSV.Contains(adapter.OidToken);
			}
			return isActiveTeam;
		}

		/// <summary>
		/// A null progress bar renders nothing, so callers can request a bar for every summary.
		/// </summary>
		public ActionResult HtmlProgressBar(IRelativeHtmlProgressBar progress)
		{
			if(progress is NullRelativeProgressBar)
				return new EmptyResult();
			
			ViewData["progressBar"] = progress;
			ViewData["scopeHovers"] = _jsonSerializer.Serialize(
				new ScopeProgressBarHoverModel(progress, Locator.Resolve<ILocalizer>()), JsonSerializerStyle.WebApiStyle);
			return PartialView("relativeHtmlProgressBar");
		}

		[EstablishFilterMetaContext("scope")]
	    [EstablishRoomContext]
	    public PartialViewResult Goals(string scope, string team)
		{
			// With a team, the goals-by-team grid is used and both scope and team are saved.
			// Without one, only the scope is saved for the goals-by-scope grid.
			var gadgetTag = _contextManager.RoomContext == Oid.Null ? "ReleasePlanning" : "PlanningRoom";
		    if (team != null)
		    {
		        ViewData["GoalsGridPath"] = "//Gadgets/" + gadgetTag + "/ReleaseScheduling/GoalsByTeam";
		        GoalsByTeamParentScopeResolver.SaveValue(scope);
		        GoalsByTeamTeamResolver.SaveValue(team);
		    }
		    else
		    {
                GoalsByScopeParentScopeResolver.SaveValue(scope);
		        ViewData["GoalsGridPath"] = "//Gadgets/" + gadgetTag + "/ReleaseScheduling/GoalsByScope";
		    }

		    return PartialView();
		}
	}
}
