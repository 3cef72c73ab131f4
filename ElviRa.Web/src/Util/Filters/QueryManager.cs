/*
 * Builds list queries over assets such as members, timeboxes, themes, teams, scopes and list
 * types, for filter and assignment controls. Each static method fills a nested Configuration with
 * meta tokens and adds applicators, then calls CreateQuery. The tokens cover asset type, columns,
 * order, token filter and ignored contexts, and sometimes a root oid with a relation, or paging.
 * CreateQuery creates the base Query2, then applies ordering, the token filter, the applicators in
 * list order, the column selection, the default context map, $Me, context removal and paging, in
 * that order. Tokens are resolved against Global.MetaModel while the query is built. A few methods
 * first read a resolver or the global context to pick the filter string or the applicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Meta;

using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters {
	/// <summary>
	/// Every member is static and builds its own Configuration, so calls share no state through
	/// this class. Shared input comes only from the filter meta, resolvers, and Global values read
	/// while the configuration is filled or during CreateQuery.
	/// </summary>
	internal static class QueryManager {
		/// <summary>
		/// Lists non-closed members for the summary owner filter, ordered by name.
		/// </summary>
		internal static IQuery2 MyHome_Summary_Summary_Owner_DropDown(
			IFilterMeta filterMeta) {
			// Applicators run in list order: the owner scope one, then the owner member one, then
			// the shared not-closed one. No Filter2Token is set, so the token filter step leaves
			// the base query's filter as Query2 created it.
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.ID,Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.MyHome_Summary_Summary_Owner_Scope(filterMeta),
				ApplicatorManager.MyHome_Summary_Summary_Owner_Member(filterMeta),
				ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
				}
			};

			// ID and Name are requested. ApplySelection also adds AssetState and IsInactive when
			// the Member type defines them.
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree over Theme.Parent. Because TreeByRelationToken is set and there is no root
		/// oid, CreateBaseQuery returns Query2(AssetType, TreeByRelation), and the results are
		/// ordered by name ascending.
		/// </summary>
		internal static IQuery2 MyHome_Summary_Summary_Workitems_Theme_DropDown(
			IFilterMeta filterMeta) {
			// The asset state applicator is listed before the scope applicator, and
			// ApplyApplicators keeps that order.
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.MyHome_Summary_Summary_Workitems_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.MyHome_Summary_Summary_Workitems_Filter_Theme_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The owner value chooses between two filters. When it is the null oid, the query lists
		/// statuses of open work in the scope whose descendants have no owners. Otherwise it lists
		/// statuses of work owned by $MyHomeOwner.
		/// </summary>
		internal static IQuery2 MyHome_MyWork_QuickFilter_StoryStatus(
			IFilterMeta filterMeta) {
			// The owner resolver is loaded while this object initializer runs, so the filter
			// string is fixed for this query. A later owner change only takes effect through a new
			// call. Both strings share the prefix up to ChildrenMeAndDown and differ only in the
			// bracket that follows it.
			var configuration = new Configuration {
				AssetTypeToken = "StoryStatus",
				ColumnSelectionToken = "StoryStatus.Name",
				OrderByToken = "+StoryStatus.Team.Key,+StoryStatus.Order",
				Applicators = {
				ApplicatorManager.MyHome_Summary_Summary_Workitems_Filter_BaseClosedOwnerFilter(filterMeta),
				ApplicatorManager.MyHome_Summary_Summary_Workitems_Filter_CheckClosedOwnerFilter(filterMeta),
				ApplicatorManager.MyHome_Summary_Summary_Workitems_Filter_OwnersFilterContext(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				},
				Filter2Token = Oid.Null.Token == ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta).LoadValue() ?
					"StoryStatus.PrimaryWorkitems[Scope=$Scope;Timebox.State.Code='ACTV';AssetState!=$MyHomeClosedState].ChildrenMeAndDown[AssetState!=$MyHomeClosedState;-Owners]" :
					"StoryStatus.PrimaryWorkitems[Scope=$Scope;Timebox.State.Code='ACTV';AssetState!=$MyHomeClosedState].ChildrenMeAndDown[AssetState!=$MyHomeClosedState].Owners=$MyHomeOwner"
			};

			// The filter refers to $Scope, $MyHomeClosedState and $MyHomeOwner. Configuration
			// binds only $Me, so those values rest on the four applicators, which run after
			// Filter2 has been set.
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Timeboxes sorted by end date, earliest first. The asset state and closed applicators run
		/// before the shared scheduled-scopes applicator for the scope context.
		/// </summary>
		internal static IQuery2 MyHome_Defects_TimeboxDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
				ApplicatorManager.MyHome_Defects_TimeboxDropdown_AssetState(filterMeta),
				ApplicatorManager.MyHome_Defects_TimeboxDropdown_Closed(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Goal priorities with only Name requested, sorted by Order ascending, and narrowed by the
		/// shared active-in-scope-context list applicator.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_GoalList_Filter_Priority(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "GoalPriority",
				ColumnSelectionToken = "GoalPriority.Name",
				OrderByToken = "+GoalPriority.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same shape as the goal priority filter above, over GoalCategory.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_GoalList_Filter_Category(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "GoalCategory",
				ColumnSelectionToken = "GoalCategory.Name",
				OrderByToken = "+GoalCategory.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Timebox filter for the workitem tree list. Its own asset state and closed applicators
		/// run before the shared scheduled-scopes applicator.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox(
			IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Planning_ProductPlanning_WorkitemTreeList_Filter_Timebox_Closed(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams are tied to the scope by the token filter on Team.Workitems.Scope. The not-closed
		/// applicator and then the scope context applicator run after that filter is in place.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_RegressionTestList_Filter_Team(IFilterMeta filterMeta) {

			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "Team.Workitems.Scope=$Scope",
				Applicators = {
				ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Owners for the regression test list. The member-scopes applicator runs before the
		/// not-closed one, and both ID and Name are requested.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_RegressionTestList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.ID,Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Common_Member_Scopes_Include_ScopeContext(filterMeta),
				ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test categories in Order sequence, narrowed only by the shared active-list applicator.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_RegressionTestList_Filter_Category(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "TestCategory",
				ColumnSelectionToken = "TestCategory.Name",
				OrderByToken = "+TestCategory.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Regression test statuses in Order sequence, with the same single active-list applicator.
		/// </summary>
		internal static IQuery2 Planning_ProductPlanning_RegressionTestList_Filter_Status(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "RegressionTestStatus",
				ColumnSelectionToken = "RegressionTestStatus.Name",
				OrderByToken = "+RegressionTestStatus.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree for the workitem planning task and test list, with its own asset state
		/// applicator ahead of its scope applicator.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_TaskTestList_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same team query as the regression test team filter, except that it uses the task and
		/// test list's own asset state applicator instead of the shared not-closed one.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_TaskTestList_Filter_Team(
			IFilterMeta filterMeta) {

			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "Team.Workitems.Scope=$Scope",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Team_AssetState( filterMeta ),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Timeboxes for the task and test list. The asset state applicator runs first, then the
		/// closed one, then the scheduled-scopes one.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_TaskTestList_Filter_Timebox(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Timebox_AssetState( filterMeta ),
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Timebox_Closed( filterMeta ),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Only Member.Name is requested, unlike the owner drop-downs that also ask for Member.ID.
		/// ApplySelection still adds AssetState and IsInactive wherever Member defines them.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_TaskTestList_Filter_Owner( IFilterMeta filterMeta ) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Owner_AssetState( filterMeta ),
				ApplicatorManager.Planning_WorkitemPlanning_TaskTestList_Filter_Owner_Scope( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic breakdown teams. The token filter matches workitems in $Scope, and then the list's
		/// asset state applicator and the scope context applicator run.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team(IFilterMeta filterMeta) {

			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "Team.Workitems.Scope=$Scope",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree for the epic breakdown list, narrowed by its asset state and scope
		/// applicators in that order.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic breakdown owners sorted by name, with that list's own asset state and scope
		/// applicators.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner( IFilterMeta filterMeta ) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner_AssetState( filterMeta ),
				ApplicatorManager.Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner_Scope( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Issue list owners, name only, with the issue list asset state and scope applicators.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_IssueList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_IssueList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_WorkitemPlanning_IssueList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The parenthesised OR lets a team qualify through an issue in $Scope or a workitem in
		/// $Scope. Teams that only have issues in the scope therefore still appear.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_IssueList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "(Team.Issues.Scope=$Scope|Team.Workitems.Scope=$Scope)",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_IssueList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Request list owners, built the same way as the issue list owners with two applicators.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_RequestList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_WorkitemPlanning_RequestList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_WorkitemPlanning_RequestList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Root-relation tree query over Scope.ChildrenAndMe from the primary scope context. It
		/// sets no AssetTypeToken, so it throws if that context is null.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Scope(IFilterMeta filterMeta) {
			// RootOid is read from the global primary scope context while this initializer runs,
			// so the tree starts from the primary scope that is current at that moment. With
			// RootOid, RelationToken and TreeByRelationToken all set, CreateBaseQuery takes the
			// root-relation tree branch.
			var configuration = new Configuration {
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				RootOid = Global.ContextManager.PrimaryScopeContext,
				RelationToken = "Scope.ChildrenAndMe",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotDead(filterMeta),
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed( filterMeta ),
					ApplicatorManager.System_ContextTree_CheckClosed(filterMeta),
				}
			};

			// Scope is removed from the context as the last context step, so the current Scope
			// context does not narrow the tree. The not-dead, not-closed and check-closed
			// applicators have already run by then.
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Release scheduling timeboxes pass through the asset state, scope and inactive
		/// applicators in that order. There is no scheduled-scopes applicator here.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox_Scope(filterMeta),
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Timebox_Inactive(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Release scheduling teams, linked to $Scope through their workitems and narrowed by that
		/// list's asset state applicator.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Team(IFilterMeta filterMeta) {

			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "Team.Workitems.Scope=$Scope",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree for release scheduling, with the asset state applicator before the scope
		/// applicator.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Planning room counterpart of the release scheduling timebox filter. It uses the planning
		/// room asset state, scope and inactive applicators, in that order.
		/// </summary>
		internal static IQuery2 PlanningRoom_ReleaseSchedulingList_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
				ApplicatorManager.PlanningRoom_ReleaseSchedulingList_Timebox_AssetState(filterMeta),
				ApplicatorManager.PlanningRoom_ReleaseSchedulingList_Timebox_Scope(filterMeta),
				ApplicatorManager.PlanningRoom_ReleaseSchedulingList_Timebox_Inactive(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Planning room teams, filtered through workitems in $Scope like the release scheduling
		/// team filter.
		/// </summary>
		internal static IQuery2 PlanningRoom_ReleaseSchedulingList_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "Team.Workitems.Scope=$Scope",
				Applicators = {
				ApplicatorManager.PlanningRoom_ReleaseSchedulingList_Team_AssetState(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta)
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Planning room theme tree with its own asset state and scope applicators.
		/// </summary>
		internal static IQuery2 PlanningRoom_ReleaseSchedulingList_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.PlanningRoom_ReleaseSchedulingList_Theme_AssetState(filterMeta),
				ApplicatorManager.PlanningRoom_ReleaseSchedulingList_Theme_Scope(filterMeta)
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Release scheduling owners, name only. The asset state applicator runs before the scope
		/// applicator.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Owner(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same as the release scheduling scope filter, but it follows Scope.ChildrenMeAndDown from
		/// the root.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_TeamAssignmentList_Filter_Scope(IFilterMeta filterMeta) {
			// As in the release scheduling version, RootOid is taken from the global primary scope
			// context at build time and the tree runs over Scope.Parent. Sorting goes by name,
			// then end date, then begin date.
			var configuration = new Configuration {
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				RootOid = Global.ContextManager.PrimaryScopeContext,
				RelationToken = "Scope.ChildrenMeAndDown",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotDead(filterMeta),
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
					ApplicatorManager.System_ContextTree_CheckClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Team assignment teams, tied to $Scope through their workitems.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_TeamAssignmentList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "Team.Workitems.Scope=$Scope",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Team assignment theme tree, with the asset state applicator before the scope applicator.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme(IFilterMeta filterMeta ) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Team assignment owners by name, with that list's asset state and scope applicators.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_TeamAssignmentList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Ignores both Scope and Timebox context, and restricts to timeboxes in schedules of the
		/// primary scope context.
		/// </summary>
		internal static IQuery2 Planning_ReleasePlanning_TeamAssignmentPage_Iteration(
			IFilterMeta filterMeta) {
			// The state applicator runs first. The scheduled-scopes applicator here is keyed on
			// the primary scope context, not on the plain scope context that most timebox lists
			// use.
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				IgnoreContextToken = "Scope,Timebox",
				Applicators = {
				ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentPage_Iteration_State( filterMeta ),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_PrimaryScopeContext( filterMeta ),
				}
			};

			// Because Timebox is removed as well as Scope, the currently selected timebox does not
			// narrow this list either.
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration planning timeboxes. The asset state applicator runs first, then scheduled
		/// scopes, and the inactive applicator runs last.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_SchedulingList_Filter_Timebox(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_SchedulingList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_SchedulingList_Filter_Timebox_Inactive(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams here are narrowed by a scope applicator, not by a token filter over workitems as
		/// in the workitem planning team filters.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_SchedulingList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_SchedulingList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_SchedulingList_Filter_Team_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The applicators are the iteration planning task and test list theme ones, the same pair
		/// that Planning_IterationPlanning_TaskTestList_Filter_Theme uses.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_SchedulingList_Filter_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Theme_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scheduling list owners reuse the iteration planning task and test list owner
		/// applicators.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_SchedulingList_Filter_Owner(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Owner_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Only the scheduled-scopes applicator is used, so no asset state or closed applicator
		/// narrows these timeboxes.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_ContentList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
					ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Content list teams are narrowed by that list's asset state and scope applicators. No
		/// token filter is set.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_ContentList_Filter_Team(IFilterMeta filterMeta) {

			var configuration = new Configuration
			{
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators =
				{
				ApplicatorManager.Planning_IterationPlanning_ContentList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_ContentList_Filter_Team_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree for the iteration planning task and test list, with the asset state
		/// applicator before the scope applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_TaskTestList_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration planning task and test list owners, sorted by name.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_TaskTestList_Filter_Owner(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_TaskTestList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member labels across all scopes; the Scope context is removed. There are no applicators,
		/// so closed labels are not filtered here.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_MemberList_MemberGroup() {
			// Member labels with ID and Name, sorted by name. No filter meta is passed in, so only
			// the tokens and the global state read in CreateQuery shape the query.
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member list theme tree for iteration planning, with that list's asset state and scope
		/// applicators.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_MemberList_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_MemberList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_MemberList_Filter_Theme_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree for the no-member list, with its own asset state and scope applicators.
		/// </summary>
		internal static IQuery2 Planning_IterationPlanning_NoMemberList_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationPlanning_NoMemberList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationPlanning_NoMemberList_Filter_Theme_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration tracking theme tree for the task and test list.
		/// </summary>
		internal static IQuery2 Planning_IterationTracking_TaskTestList_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationTracking_TaskTestList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationTracking_TaskTestList_Filter_Theme_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration tracking task and test list owners, name only.
		/// </summary>
		internal static IQuery2 Planning_IterationTracking_TaskTestList_Filter_Owner(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationTracking_TaskTestList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationTracking_TaskTestList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same member label query as the iteration planning one, built as a separate
		/// Configuration.
		/// </summary>
		internal static IQuery2 Planning_IterationTracking_MemberList_MemberGroup() {
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration tracking member list theme tree.
		/// </summary>
		internal static IQuery2 Planning_IterationTracking_MemberList_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationTracking_MemberList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationTracking_MemberList_Filter_Theme_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration tracking no-member list theme tree.
		/// </summary>
		internal static IQuery2 Planning_IterationTracking_NoMemberList_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationTracking_NoMemberList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationTracking_NoMemberList_Filter_Theme_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Ignores Scope and Timebox context, and narrows by the schedule context applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_Filter_Iteration(IFilterMeta filterMeta) {
			// The iteration state applicator runs before the schedule context applicator. The same
			// schedule context applicator is used by the team room iterations and the load trend
			// timeboxes.
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				IgnoreContextToken = "Scope,Timebox",
				Applicators =
				{
				ApplicatorManager.Planning_IterationCommon_Iteration_State( filterMeta ),
				ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scope is removed from the context at the end, yet the token filter still tests $Scope,
		/// which Configuration does not bind. The scope context applicator is listed after the team
		/// asset state applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_Filter_Team(IFilterMeta filterMeta) {

			var configuration = new Configuration
			{
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				IgnoreContextToken = "Scope",
				Filter2Token = "(Team.Issues.Scope=$Scope|Team.Workitems.Scope=$Scope)",
				Applicators =
				{
				ApplicatorManager.Planning_IterationCommon_Team_AssetState(filterMeta),
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lists timeboxes that ended on or before the selected timebox's begin date, newest end
		/// date first. The "0,3" paging token is therefore applied to that descending order.
		/// </summary>
		public static IQuery2 Planning_IterationCommon_Filter_StartTimeboxBeginDate_Default(
			IFilterMeta filterMeta) {
			// Filter2 compares end dates with $SelectedTimeboxBeginDate. The schedule context
			// applicator runs first, then the applicator named for that selected begin date.
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "-Timebox.EndDate",
				Filter2Token = "Timebox.EndDate<=$SelectedTimeboxBeginDate",
				PagingToken = "0,3",
				Applicators = {
				ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext(filterMeta),
				ApplicatorManager.Planning_IterationCommon_Filter_StartTimeboxBeginDate_SelectedTimeboxBeginDate(filterMeta)
				}
			};

			// ApplyPaging runs after every filter and context step, so the paging token acts on
			// the final query.
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lists timeboxes that begin on or after the selected timebox's end date, ordered by begin
		/// date descending. No paging is set here.
		/// </summary>
		public static IQuery2 Planning_IterationCommon_Filter_EndTimeboxEndDate_Default(
			IFilterMeta filterMeta ) {
			// Counterpart of the start filter, comparing begin dates with $SelectedTimeboxEndDate.
			// The schedule context applicator again runs first.
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "-Timebox.BeginDate",
				Filter2Token = "Timebox.BeginDate>=$SelectedTimeboxEndDate",
				Applicators = {
				ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext( filterMeta ),
				ApplicatorManager.Planning_IterationCommon_Filter_EndTimeboxEndDate_SelectedTimeboxEndDate(
					filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The token filter keeps non-closed members who either work on $Scope or own a workitem in
		/// both $Scope and $Timebox. The two applicators that follow supply scope and iteration.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_ShowOwner(
			IFilterMeta filterMeta) {
			// Closed members are dropped by the first term of the token filter, not by an
			// applicator. The scope context applicator runs before the iteration applicator.
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Filter2Token = "Member.AssetState!='Closed';(Member.WorksOn=$Scope|+Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox])",
				Applicators = {
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				ApplicatorManager.Planning_IterationCommon_Iteration(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		internal static IQuery2 Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_ShowOwner(
			IFilterMeta filterMeta) {
			// Same filter string and applicators as the story board show-owner query.
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Filter2Token = "Member.AssetState!='Closed';(Member.WorksOn=$Scope|+Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox])",
				Applicators = {
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				ApplicatorManager.Planning_IterationCommon_Iteration(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Task board theme tree, with its own asset state and scope applicators.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationCommon_StandupDashboard_TaskBoard_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		internal static IQuery2 Planning_IterationCommon_StandupDashboard_TestBoard_Filter_ShowOwner(
			IFilterMeta filterMeta) {
			// Test board show-owner query. Its tokens and applicators are identical to the story
			// board and task board versions.
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Filter2Token = "Member.AssetState!='Closed';(Member.WorksOn=$Scope|+Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox])",
				Applicators = {
				ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				ApplicatorManager.Planning_IterationCommon_Iteration(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test board theme tree, with the asset state applicator before the scope applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationCommon_StandupDashboard_TestBoard_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story board theme tree, with the asset state applicator before the scope applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationCommon_StandupDashboard_StoryBoard_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iteration issue list owners. The asset state applicator runs before the scope
		/// applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_IssueList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationCommon_IssueList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_IterationCommon_IssueList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Members are scoped to the primary scope by the WorksOn applicator, not by the scope
		/// context.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberLoadTrend_Filter_MemberDropdown(
			IFilterMeta filterMeta) {
			// The not-closed applicator runs before the WorksOn one. No token filter or context
			// removal is set.
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.ID,Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
				ApplicatorManager.Common_Member_WorksOn_Include_PrimaryScope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Dead timeboxes are dropped, but closed ones stay, sorted by begin date.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberLoadTrend_Filter_StartTimeboxBeginDateDropdown(
			IFilterMeta filterMeta) {
			// Sorted by begin date ascending, unlike most timebox lists here, which sort by end
			// date. The NotDead applicator runs before the schedule context applicator.
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.BeginDate",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotDead( filterMeta ),
					ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the start drop-down above, including the begin-date sort.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberLoadTrend_Filter_EndTimeboxEndDateDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.BeginDate",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotDead( filterMeta ),
					ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Only the not-closed applicator is set and there is no token filter, so nothing in this
		/// configuration ties the teams to a scope.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberLoadTrend_Filter_TeamDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Unlike the other member label queries, Scope is not removed from the context. Labels are
		/// narrowed by the members-scopes applicator after the not-closed one.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberGroupLoadTrend_Filter_MemberGroupDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed( filterMeta ),
					ApplicatorManager.Common_MemberLabel_Members_Scopes_Include_ScopeContext( filterMeta ),
				}
			};
			
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the member load trend start drop-down.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberGroupLoadTrend_Filter_StartTimeboxBeginDateDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.BeginDate",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotDead( filterMeta ),
					ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the member load trend end drop-down.
		/// </summary>
		internal static IQuery2 Planning_IterationCommon_MemberGroupLoadTrend_Filter_EndTimeboxEndDateDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.BeginDate",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotDead( filterMeta ),
					ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext( filterMeta ),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Retrospective timeboxes. The asset state applicator runs first, then check-closed, then
		/// scheduled scopes of the scope context.
		/// </summary>
		internal static IQuery2 Planning_Adapting_RetrospectivesList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Planning_Adapting_RetrospectivesList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Planning_Adapting_RetrospectivesList_Filter_Timebox_CheckClosed(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scope tree of every scope whose asset state is not 'Closed', with Scope removed from the
		/// context. No filter meta is taken.
		/// </summary>
		internal static IQuery2 Planning_Adapting_RetroPlannerIssueList_QuickAdd_Filter_Scope() {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Open-items theme tree for closing an iteration, with that list's asset state and scope
		/// applicators.
		/// </summary>
		internal static IQuery2 Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Open-items owners, name only, with the asset state applicator before the scope
		/// applicator.
		/// </summary>
		internal static IQuery2 Planning_Adapting_CloseIteration_OpenItemsList_Filter_Owner(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_Adapting_CloseIteration_OpenItemsList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_Adapting_CloseIteration_OpenItemsList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Closed-items theme tree, with the same two-applicator pattern as the open-items tree.
		/// </summary>
		internal static IQuery2 Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme_Scope(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Closed-items owners, name only.
		/// </summary>
		internal static IQuery2 Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Owner(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Burndown iterations are narrowed only by the scheduled-scopes applicator.
		/// </summary>
		internal static IQuery2 Planning_IterationBurndown_Iteration(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
					ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams are scoped by their Scopes relation, not by workitems.
		/// </summary>
		internal static IQuery2 Planning_IterationBurndown_Team(IFilterMeta filterMeta) {

			// The burndown team asset state applicator runs before the Team.Scopes applicator.
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
				ApplicatorManager.Planning_IterationBurndown_Team_AssetState( filterMeta ),
				ApplicatorManager.Common_Team_Scopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member labels for adding members, with Scope removed from the context so the current
		/// scope does not narrow them.
		/// </summary>
		internal static IQuery2 TeamRoom_AddMember_MemberGroup() {
			var configuration = new Configuration
				{
					AssetTypeToken = "MemberLabel",
					ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
					OrderByToken = "+MemberLabel.Name",
					IgnoreContextToken = "Scope",
				};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// Scope tree that keeps Scope in the context, unlike the popup scope filters. It drops
		/// closed scopes through the token filter and sorts by name only.
		/// </summary>
		internal static IQuery2 TeamRoom_Project() {
			var configuration = new Configuration
				{
					AssetTypeToken = "Scope",
					ColumnSelectionToken = "Scope.ID,Scope.Name",
					OrderByToken = "+Scope.Name",
					TreeByRelationToken = "Scope.Parent",
					Filter2Token = "Scope.AssetState!='Closed'",
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same member label query as the add-member one, built separately.
		/// </summary>
		internal static IQuery2 TeamRoom_RemoveMember_MemberGroup() {
			var configuration = new Configuration
				{
					AssetTypeToken = "MemberLabel",
					ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
					OrderByToken = "+MemberLabel.Name",
					IgnoreContextToken = "Scope",
				};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// Planning levels in Order sequence, narrowed by the planning level scope context
		/// applicator. The method is public, unlike most methods here.
		/// </summary>
		public static IQuery2 Common_Scope_PlanningLevel(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "PlanningLevel",
				ColumnSelectionToken = "PlanningLevel.Name",
				OrderByToken = "+PlanningLevel.Order",
				Applicators = { ApplicatorManager.Common_PlanningLevel_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}
		
		/// <summary>
		/// Member labels for the project member list, with Scope removed from the context.
		/// </summary>
		internal static IQuery2 Admin_ProjectMemberList_MemberGroup()
		{
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}		
		
		/// <summary>
		/// Same member label query, used for the role-by-member list.
		/// </summary>
		internal static IQuery2 Admin_ProjectRoleByMemberList_MemberGroup()
		{
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}
		
		/// <summary>
		/// Same member label query again, for the member role list.
		/// </summary>
		internal static IQuery2 Admin_MemberRoleList_MemberGroup()
		{
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lists issue priorities with no applicators, ordered by Order.
		/// </summary>
		internal static IQuery2 All_Issue_Priority() {
			// Only Name is requested, and no filter meta is needed.
			var configuration = new Configuration {
				AssetTypeToken = "IssuePriority",
				ColumnSelectionToken = "IssuePriority.Name",
				OrderByToken = "+IssuePriority.Order",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Request priorities, Name only, sorted by Order, with no applicators.
		/// </summary>
		internal static IQuery2 All_Request_Priority() {
			var configuration = new Configuration
				{
					AssetTypeToken = "RequestPriority",
					ColumnSelectionToken = "RequestPriority.Name",
					OrderByToken = "+RequestPriority.Order",
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Wraps the closed-item exclusion in a DefaultApplicator keyed on showClosedResolver, so
		/// the resolver's value decides the filtering.
		/// </summary>
		internal static IQuery2 Common_Epic_ConditionallyExcludeClosed(
			IFilterResolver showClosedResolver,
			IFilterMeta filterMeta) {
			// With no ColumnSelectionToken and no OrderByToken, ordering falls back to Epic's
			// default order attribute when the type has one.
			var configuration = new Configuration {
				AssetTypeToken = "Epic",
				Applicators = {
					new DefaultApplicator(
						showClosedResolver,
						ModifierManager.Common.BaseAsset.AssetState.ExcludeClosed( filterMeta )),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same as the overload above, but built with the asset-state based exclusion modifier.
		/// </summary>
		internal static IQuery2 Common_Epic_ConditionallyExcludeClosedBasedOnAssetState(
			IFilterResolver showClosedResolver,
			IFilterMeta filterMeta) {
			// The only difference from the previous method is the modifier handed to
			// DefaultApplicator.
			var configuration = new Configuration {
				AssetTypeToken = "Epic",
				Applicators = {
					new DefaultApplicator(
						showClosedResolver,
						ModifierManager.Common.BaseAsset.AssetState.ExcludeClosedAssetState(filterMeta)),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lets the caller supply the whole applicator. The query has no columns or order of its
		/// own beyond the type defaults.
		/// </summary>
		internal static IQuery2 Common_Epic_ConditionallyExcludeClosed(IFilterApplicator applicator) {
			// The caller's applicator is the only one. Its changes are made before selection, the
			// context map, the $Me binding and the context removal.
			var configuration = new Configuration
				{
					AssetTypeToken = "Epic",
					Applicators = { applicator }
				};
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Adds the epic scope applicator after the conditional exclusion, and both apply.
		/// </summary>
		public static IQuery2 Common_Epic_ConditionallyExcludeClosed_InScope(
			IFilterResolver showClosedResolver,
			IFilterMeta filterMeta) {
			// DefaultApplicator comes first in the list, so the scope applicator sees the query as
			// the conditional exclusion left it.
			var configuration = new Configuration {
				AssetTypeToken = "Epic",
				Applicators = {
					new DefaultApplicator(
						showClosedResolver,
						ModifierManager.Common.BaseAsset.AssetState.ExcludeClosed(filterMeta)),
					ApplicatorManager.EpicFilter_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Unconditional form: the shared not-closed applicator is always added, and no resolver
		/// takes part.
		/// </summary>
		internal static IQuery2 Common_Epic_ExcludeClosed(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Epic",
				Applicators = { ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Workitem priorities in Order sequence, narrowed by the shared active-list applicator.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_WorkitemPriority(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "WorkitemPriority",
				ColumnSelectionToken = "WorkitemPriority.Name",
				OrderByToken = "+WorkitemPriority.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic priorities, built the same way as the workitem priority quick filter.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_EpicPriority(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "EpicPriority",
				ColumnSelectionToken = "EpicPriority.Name",
				OrderByToken = "+EpicPriority.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic statuses in Order sequence, with the shared active-list applicator.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_EpicStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "EpicStatus",
				ColumnSelectionToken = "EpicStatus.Name",
				OrderByToken = "+EpicStatus.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic categories in Order sequence, with the shared active-list applicator.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_EpicCategory(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "EpicCategory",
				ColumnSelectionToken = "EpicCategory.Name",
				OrderByToken = "+EpicCategory.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic categories narrowed by the epic dependencies type drop-down applicator instead of
		/// the active-list one.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_EpicCategory_Dependencies_In_SelectedProject(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "EpicCategory",
					ColumnSelectionToken = "EpicCategory.Name",
					OrderByToken = "+EpicCategory.Order",
					Applicators = { ApplicatorManager.EpicMVR_Dependencies_Assign_TypeDropdown_Scope_Contexts(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Counterpart for dependants, using the dependants type drop-down applicator.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_EpicCategory_Dependants_In_SelectedProject(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "EpicCategory",
					ColumnSelectionToken = "EpicCategory.Name",
					OrderByToken = "+EpicCategory.Order",
					Applicators = { ApplicatorManager.EpicMVR_Dependants_Assign_TypeDropdown_Scope_Contexts(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story statuses sorted by Order only, unlike the team-aware variants below, which sort by
		/// team key first.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_StoryStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "StoryStatus",
				ColumnSelectionToken = "StoryStatus.Name",
				OrderByToken = "+StoryStatus.Order",
				Applicators = { ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Chooses the status list by how many teams in the filter value have their own process.
		/// The filter value is read once, and the branch is fixed for this query.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_ScopeOrTeam_StoryStatus(IFilterMeta filterMeta) {
			// The service is resolved before the filter value is checked, so it is looked up even
			// when the scope-only branch is taken.
			var teamProcessService = Locator.Resolve<ITeamProcessService>();
			// The resolver comes from the meta's own context. Its value is read only here, and
			// every branch below depends on just this value and the service.
			var filterValue = filterMeta.GetResolver(filterMeta.Context).LoadValue();

			// Every branch below assigns applicator. scopeFilter stays null except in the mixed
			// case, and a null Filter2Token leaves the base filter untouched in ApplyFilter.
			IFilterApplicator applicator = null;
			string scopeFilter = null;

			// A missing value, or the "-" placeholder, means no team is chosen, so the statuses
			// come from the scope context alone.
			if (filterValue == null || filterValue == "-") {
				applicator = ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta);
			}
			else {
				// The filter value is parsed into team oids through the meta model.
				var teamsfInContext = new OidCollection(
					filterValue,
					Locator.Resolve<Meta.IMetaModel>());

				// Only teams for which the team process service reports a process are kept.
				var teamsWithProcessfInContext = new OidCollection(
					teamsfInContext.Where(teamProcessService.HasProcess).ToList());

				// This branch covers a mix of teams with and without a process. For example, with
				// 3 teams of which 2 have a process, the counts are 3 and 2. The list then joins
				// those 2 teams' statuses with the statuses selected for the scope.
				if (teamsWithProcessfInContext.Count > 0
					&& teamsfInContext.Count != teamsWithProcessfInContext.Count) {
					// Only the teams that have a process are passed to this applicator, together
					// with the filter meta.
					applicator = ApplicatorManager.Common_List_Filter_Active_With_Scope_And_Team_Contexts(
						filterMeta,
						teamsWithProcessfInContext);

					// The filter is an OR. A list entry qualifies if it belongs to $Team, or if a
					// non-deleted scheme that selects it is used by $Scope.
					scopeFilter = "List.Team=$Team|List.SelectedInSchemes[AssetState!='Deleted'].Scopes=$Scope";
				}
				else if (teamsWithProcessfInContext.Count > 0) {
					// Reached when there is at least one team and every parsed team has a process.
					// For example, 2 teams that both have a process give counts of 2 and 2.
					applicator = ApplicatorManager.Common_List_Filter_Active_In_Team(filterMeta);
				}
				else {
					// Reached when no parsed team has a process. An empty parse also lands here:
					// counts of 0 and 0 fail both earlier tests, so statuses come from the scope
					// context.
					applicator = ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta);
				}
			}

			// The order puts team key before Order, so statuses from different teams stay grouped
			// when both sources are mixed.
			var configuration = new Configuration
				{
					AssetTypeToken = "StoryStatus",
					ColumnSelectionToken = "StoryStatus.Name",
					OrderByToken = "+StoryStatus.Team.Key,+StoryStatus.Order",
					Filter2Token = scopeFilter,
					Applicators = { applicator }
				};

			// The single applicator chosen above is the only entry in Applicators.
			return configuration.CreateQuery();
		}
		/// <summary>
		/// Uses the team from the global context instead of a filter value. A null team, a null
		/// oid, or a team without a process all fall back to the scope context.
		/// </summary>
		internal static IQuery2 Common_QuickFilter_TeamContext_StoryStatus(IFilterMeta filterMeta) {
			// Each of the four branches below assigns applicator before the configuration is
			// built.
			IFilterApplicator applicator = null;
			// This method never assigns scopeFilter, so the configuration always gets a null
			// Filter2Token.
			string scopeFilter = null;

			// The null check has to come before IsNull, because reading IsNull on a null team
			// would throw.
			if (Global.ContextManager.Team == null) {
				applicator = ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta);
			}
			else if (Global.ContextManager.Team.IsNull) {
				// A team context that holds the null oid is handled like no team at all.
				applicator = ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta);													
			}
			else if (Global.ContextManager.TeamHasProcess) {
				// The filter meta is re-pointed at "Default/Context/Team", so the team applicator
				// reads the context team rather than this filter's own value.
				applicator = ApplicatorManager.Common_List_Filter_Active_In_Team(
					filterMeta.WithContext("Default/Context/Team"));
			}
			else {
				// A real team without its own process also falls back to the scope context.
				applicator = ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta);
			}

			var configuration = new Configuration {
				AssetTypeToken = "StoryStatus",
				ColumnSelectionToken = "StoryStatus.Name",
				OrderByToken = "+StoryStatus.Team.Key,+StoryStatus.Order",
				Filter2Token = scopeFilter,
				Applicators = { applicator }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Owners for the details task and test list. The asset state applicator runs before the
		/// scope applicator.
		/// </summary>
		internal static IQuery2 Details_TaskTestList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Details_TaskTestList_Filter_Owner_AssetState(filterMeta),
				ApplicatorManager.Details_TaskTestList_Filter_Owner_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scope tree of scopes that are not closed. Scope is removed from the context so the
		/// current scope does not narrow the tree.
		/// </summary>
		internal static IQuery2 Popups_StoryTemplateList_Filter_Scope() {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same tokens as the story template scope filter.
		/// </summary>
		internal static IQuery2 Popups_DefectTemplateList_Filter_Scope() {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same tokens as the story template scope filter.
		/// </summary>
		internal static IQuery2 Popups_EpicTemplateList_Filter_Scope() {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same tokens as the story template scope filter.
		/// </summary>
		internal static IQuery2 Popups_RequestTemplateList_Filter_Scope() {
			var configuration = new Configuration
			{
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scope tree for quick-adding retrospective issues, with the same tokens as the template
		/// popups.
		/// </summary>
		internal static IQuery2 MVRs_RetrospectiveMVR_RetrospectiveIssues_QuickAdd_Filter_Scope() {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// There is no ordering token, so the type's default order attribute applies if it has one.
		/// </summary>
		internal static IQuery2 MVRs_EpicMVR_Assign_StrategicThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "StrategicTheme",
				ColumnSelectionToken = "StrategicTheme.ID,StrategicTheme.Name"
			};

			// No applicators and no IgnoreContextToken are set; only ID and Name are requested.
			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same tokens as the retrospective quick-add scope filter.
		/// </summary>
		internal static IQuery2 MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Scope() {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.Name,Scope.ID",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
				IgnoreContextToken = "Scope",
				Filter2Token = "Scope.AssetState!='Closed'"
			};

			return configuration.CreateQuery();
		}
		
		/// <summary>
		/// Timeboxes for issue retrospectives quick add. The asset state applicator runs before the
		/// scope applicator.
		/// </summary>
		internal static IQuery2 MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox(IFilterMeta filterMeta)
		{
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox_AssetState(filterMeta),
					ApplicatorManager.MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The three applicators run in order: scope, then member, then asset state.
		/// </summary>
		internal static IQuery2 Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.ID,Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = {
				ApplicatorManager.Owner_Query_Scope(filterMeta),
				ApplicatorManager.Owner_Query_Member(filterMeta),
				ApplicatorManager.Owner_Query_AssetState(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member labels with Scope removed from the context, and no filter meta.
		/// </summary>
		internal static IQuery2 MemberLabel() {
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Unlike Common_Scope_PlanningLevel, this one has no scope applicator.
		/// </summary>
		public static IQuery2 PlanningLevel(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "PlanningLevel",
				ColumnSelectionToken = "PlanningLevel.Name",
				OrderByToken = "+PlanningLevel.Order"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Task statuses, Name only, sorted by Order, with no applicators.
		/// </summary>
		internal static IQuery2 All_Task_Status() {
			var configuration = new Configuration
			{
				AssetTypeToken = "TaskStatus",
				ColumnSelectionToken = "TaskStatus.Name",
				OrderByToken = "+TaskStatus.Order",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test statuses, Name only, sorted by Order, with no applicators.
		/// </summary>
		internal static IQuery2 All_Test_Status() {
			var configuration = new Configuration
			{
				AssetTypeToken = "TestStatus",
				ColumnSelectionToken = "TestStatus.Name",
				OrderByToken = "+TestStatus.Order",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree with the generic theme asset state and scope applicators, in that order.
		/// </summary>
		internal static IQuery2 ThemeTree(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.Theme_Query_AssetState(filterMeta),
				ApplicatorManager.Theme_Query_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Ignores the Scope context but still filters by $Scope through the token filter and the
		/// scope applicator.
		/// </summary>
		internal static IQuery2 Team(IFilterMeta filterMeta) {

			var configuration = new Configuration {
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					IgnoreContextToken = "Scope",
					Filter2Token = "Team.Workitems.Scope=$Scope",
					Applicators = {
						ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
						ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// A tree of all non-closed scopes, ignoring the current scope context.
		/// </summary>
		internal static IQuery2 Scope() {
			var configuration = new Configuration {
					AssetTypeToken = "Scope",
					ColumnSelectionToken = "Scope.Name,Scope.ID",
					TreeByRelationToken = "Scope.Parent",
					OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
					IgnoreContextToken = "Scope",
					Filter2Token = "Scope.AssetState!='Closed'"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lists all non-closed timeboxes sorted by name, ignoring the current scope.
		/// </summary>
		internal static IQuery2 Timebox() {
			// Columns list Name before ID. The ordering falls back to end date and then begin date
			// for timeboxes that share a name.
			var configuration = new Configuration {
					AssetTypeToken = "Timebox",
					ColumnSelectionToken = "Timebox.Name,Timebox.ID",
					OrderByToken = "+Timebox.Name,+Timebox.EndDate,+Timebox.BeginDate",
					IgnoreContextToken = "Scope",
					Filter2Token = "Timebox.AssetState!='Closed'"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story context is removed so the current story does not narrow the themes. The token
		/// filter drops closed themes, and with no OrderByToken, Theme's default order attribute
		/// applies if it has one.
		/// </summary>
		internal static IQuery2 StoryMVR_Dependants_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Story",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.StoryMVR_Dependants_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same as the dependants theme drop-down, but with the dependencies scope applicator.
		/// </summary>
		internal static IQuery2 StoryMVR_Dependencies_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Story",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.StoryMVR_Dependencies_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story, Defect and TestSet contexts are all removed so the current item does not narrow
		/// the themes.
		/// </summary>
		internal static IQuery2 StoryMVR_AffectedByDefects_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				IgnoreContextToken = "Story,Defect,TestSet",
				Filter2Token = "Theme.AssetState!='Closed'",
				Applicators = { ApplicatorManager.StoryMVR_AffectedByDefects_Assign_ThemeDropdown_Scope(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lists non-closed build projects in scopes the logged-in user belongs to. If there is no
		/// login, $Me is not bound.
		/// </summary>
		internal static IQuery2 StoryMVR_CompletesPrimaryWorkitems_Assign_BuildProject() {
			// The two terms are joined with ';' and both must hold. $Me is bound in
			// ApplyFilterContext, which runs after the applicators and the selection.
			var configuration = new Configuration
			{
				AssetTypeToken = "BuildProject",
				ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
				OrderByToken = "+BuildProject.Name",
				Filter2Token = "BuildProject.AssetState!='Closed';BuildProject.Scopes.Members=$Me"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Defect context is removed, and closed themes are dropped through the token filter before
		/// the dependants scope applicator runs.
		/// </summary>
		internal static IQuery2 DefectMVR_Dependants_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Defect",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.DefectMVR_Dependants_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same as the defect dependants theme drop-down, but with the dependencies scope
		/// applicator.
		/// </summary>
		internal static IQuery2 DefectMVR_Dependencies_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Defect",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.DefectMVR_Dependencies_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The Defect context is removed. Timeboxes are sorted by end date and then begin date.
		/// </summary>
		internal static IQuery2 DefectMVR_AffectedPrimaryWorkitems_Assign_TimeboxDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Timebox",
					ColumnSelectionToken = "Timebox.ID,Timebox.Name",
					OrderByToken = "+Timebox.EndDate,+Timebox.BeginDate",
					IgnoreContextToken = "Defect",
					Applicators = {
						ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
						ApplicatorManager.DefectMVR_AffectedPrimaryWorkitems_Assign_TimeboxDropdown_Scope(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Unlike the story theme drop-downs, closed themes are removed by an applicator, not by
		/// the token filter. No OrderByToken is set.
		/// </summary>
		internal static IQuery2 DefectMVR_AffectedPrimaryWorkitems_Assign_ThemeDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Defect",
					Applicators = {
						ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
						ApplicatorManager.DefectMVR_AffectedPrimaryWorkitems_Assign_ThemeDropdown_Scope(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Timeboxes with Defect removed from the context, sorted by end date and then begin date.
		/// The not-closed applicator runs before the scope applicator.
		/// </summary>
		internal static IQuery2 DefectMVR_AffectedByDefects_Assign_TimeboxDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Timebox",
					ColumnSelectionToken = "Timebox.ID,Timebox.Name",
					OrderByToken = "+Timebox.EndDate,+Timebox.BeginDate",
					IgnoreContextToken = "Defect",
					Applicators = {
						ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
						ApplicatorManager.DefectMVR_AffectedByDefects_Assign_TimeboxDropdown_Scope(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree with Defect removed from the context. The not-closed applicator runs before
		/// the affected-by-defects scope applicator.
		/// </summary>
		internal static IQuery2 DefectMVR_AffectedByDefects_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				IgnoreContextToken = "Defect",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
					ApplicatorManager.DefectMVR_AffectedByDefects_Assign_ThemeDropdown_Scope(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same token filter as the story build project drop-down: not closed, with $Me among the
		/// members of the project's scopes.
		/// </summary>
		internal static IQuery2 DefectMVR_FoundInBuildRuns_Assign_BuildProject() {
			var configuration = new Configuration
			{
				AssetTypeToken = "BuildProject",
				ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
				OrderByToken = "+BuildProject.Name",
				Filter2Token = "BuildProject.AssetState!='Closed';BuildProject.Scopes.Members=$Me"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the found-in build project drop-down.
		/// </summary>
		internal static IQuery2 DefectMVR_CompletesPrimaryWorkitems_Assign_BuildProject() {
			var configuration = new Configuration
			{
				AssetTypeToken = "BuildProject",
				ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
				OrderByToken = "+BuildProject.Name",
				Filter2Token = "BuildProject.AssetState!='Closed';BuildProject.Scopes.Members=$Me"
			};

			return configuration.CreateQuery();
		}
		
		/// <summary>
		/// TestSet context is removed, and closed themes are dropped by the token filter before the
		/// dependants scope applicator runs.
		/// </summary>
		internal static IQuery2 TestSetMVR_Dependants_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "TestSet",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.TestSetMVR_Dependants_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same as the test set dependants theme drop-down, but with the dependencies scope
		/// applicator.
		/// </summary>
		internal static IQuery2 TestSetMVR_Dependencies_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "TestSet",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.TestSetMVR_Dependencies_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Here the scheduled-scopes applicator sits in the middle, between asset state and closed,
		/// whereas in the planning timebox filters it runs last.
		/// </summary>
		internal static IQuery2 Reports_Lists_StoryList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Reports_Lists_StoryList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				ApplicatorManager.Reports_Lists_StoryList_Filter_Timebox_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// Story list teams pass through three applicators in order: asset state, scope, closed.
		/// </summary>
		internal static IQuery2 Reports_Lists_StoryList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					Applicators = {
						ApplicatorManager.Reports_Lists_StoryList_Filter_Team_AssetState(filterMeta),
						ApplicatorManager.Reports_Lists_StoryList_Filter_Team_Scope(filterMeta),
						ApplicatorManager.Reports_Lists_StoryList_Filter_Team_Closed(filterMeta),
					},
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Task list timeboxes, with the same three-step applicator order as the story list.
		/// </summary>
		internal static IQuery2 Reports_Lists_TaskList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Reports_Lists_TaskList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				ApplicatorManager.Reports_Lists_TaskList_Filter_Timebox_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Task list teams, with asset state, scope and closed applicators.
		/// </summary>
		internal static IQuery2 Reports_Lists_TaskList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					Applicators = {
						ApplicatorManager.Reports_Lists_TaskList_Filter_Team_AssetState(filterMeta),
						ApplicatorManager.Reports_Lists_TaskList_Filter_Team_Scope(filterMeta),
						ApplicatorManager.Reports_Lists_TaskList_Filter_Team_Closed(filterMeta),
					},
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test list timeboxes, with asset state, scheduled scopes and closed applicators.
		/// </summary>
		internal static IQuery2 Reports_Lists_TestList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Reports_Lists_TestList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				ApplicatorManager.Reports_Lists_TestList_Filter_Timebox_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test list teams, with asset state, scope and closed applicators.
		/// </summary>
		internal static IQuery2 Reports_Lists_TestList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
				ApplicatorManager.Reports_Lists_TestList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Reports_Lists_TestList_Filter_Team_Scope(filterMeta),
				ApplicatorManager.Reports_Lists_TestList_Filter_Team_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Defect list timeboxes, with the same applicator order as the other report lists.
		/// </summary>
		internal static IQuery2 Reports_Lists_DefectList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Reports_Lists_DefectList_Filter_Timebox_AssetState(filterMeta),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				ApplicatorManager.Reports_Lists_DefectList_Filter_Timebox_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Defect list teams, with asset state, scope and closed applicators.
		/// </summary>
		internal static IQuery2 Reports_Lists_DefectList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
				ApplicatorManager.Reports_Lists_DefectList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Reports_Lists_DefectList_Filter_Team_Scope(filterMeta),
				ApplicatorManager.Reports_Lists_DefectList_Filter_Team_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Issue list teams, with asset state, scope and closed applicators, and no token filter.
		/// </summary>
		internal static IQuery2 Reports_Lists_IssueList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
				ApplicatorManager.Reports_Lists_IssueList_Filter_Team_AssetState(filterMeta),
				ApplicatorManager.Reports_Lists_IssueList_Filter_Team_Scope(filterMeta),
				ApplicatorManager.Reports_Lists_IssueList_Filter_Team_Closed(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Members with Scope removed from the context and no applicators, so the current scope
		/// does not narrow the list. No filter meta is taken.
		/// </summary>
		internal static IQuery2 Reports_Lists_ScopeList_Filter_Owner()
		{
			var configuration = new Configuration
			{
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.Name",
				OrderByToken = "+Member.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// Effort list timeboxes, with asset state, scheduled scopes and closed applicators.
		/// </summary>
		internal static IQuery2 Reports_Lists_EffortList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
				ApplicatorManager.Reports_Lists_EffortList_Filter_Timebox_AssetState( filterMeta ),
				ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext( filterMeta ),
				ApplicatorManager.Reports_Lists_EffortList_Filter_Timebox_Closed( filterMeta ),
				},
			};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// Only the owner asset state applicator is used, so the list is not narrowed by scope.
		/// </summary>
		internal static IQuery2 Reports_Lists_EffortList_Filter_Member(IFilterMeta filterMeta) {
			// Members with ID and Name, sorted by name.
			var configuration = new Configuration
			{
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.ID,Member.Name",
				OrderByToken = "+Member.Name",
				Applicators =  {
					ApplicatorManager.Owner_Query_AssetState(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The not-closed applicator is listed first and ShowClosed last, so ShowClosed acts on the
		/// query after the scheduled-scopes applicator has narrowed it.
		/// </summary>
		internal static IQuery2 Reports_Lists_RetrospectiveList_TimeboxDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
					ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
					ApplicatorManager.Reports_Lists_RetrospectiveList_ShowClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The same ShowClosed applicator as the retrospective timebox drop-down closes the
		/// applicator list here.
		/// </summary>
		internal static IQuery2 Reports_Lists_RetrospectiveList_TeamDropdown(IFilterMeta filterMeta) {
			// Both the Team and Scope contexts are ignored, so teams are found through
			// retrospectives or workitems in $Scope instead.
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				IgnoreContextToken = "Team,Scope",
				Filter2Token = "(Team.Retrospectives.Scope=$Scope|Team.Workitems.Scope=$Scope)",
				Applicators = {
					ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
					ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
					ApplicatorManager.Reports_Lists_RetrospectiveList_ShowClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Build projects pass through three applicators: the default not-closed one, the closed
		/// filter, then the scopes of the primary scope context.
		/// </summary>
		internal static IQuery2 Reports_BuildRunList_BuildProject(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "BuildProject",
				ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
				OrderByToken = "+BuildProject.Name",
				Applicators =
				{
					ApplicatorManager.Reports_BuildRunList_Default_NotClosed(filterMeta),
					ApplicatorManager.Reports_BuildRunList_Filter_Closed(filterMeta),
					ApplicatorManager.Common_BuildProject_Scopes_Include_PrimaryScopeContext(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The "+BuildProject.BuildRuns" term in the token filter keeps only build projects that
		/// have build runs.
		/// </summary>
		internal static IQuery2 Reports_Builds_BuildRunContents_BuildProject(IFilterMeta filterMeta) {
			// The closed check is in the token filter, and the only applicator ties the projects
			// to the primary scope context.
			var configuration = new Configuration
				{
					AssetTypeToken = "BuildProject",
					ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
					OrderByToken = "+BuildProject.Name",
					Filter2Token = "BuildProject.AssetState!='Closed';+BuildProject.BuildRuns",
					Applicators =
					{
						ApplicatorManager.Common_BuildProject_Scopes_Include_PrimaryScopeContext(filterMeta),
					},
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree with no order token. The not-closed applicator runs before the change set
		/// scope applicator.
		/// </summary>
		internal static IQuery2 ChangeSetMVR_PrimaryWorkitems_Assign_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					Applicators = {
						ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
						ApplicatorManager.ChangeSetMVR_PrimaryWorkitems_Assign_ThemeDropdown_Scope(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same token filter as the other $Me-based build project drop-downs.
		/// </summary>
		internal static IQuery2 PrimaryWorkitemCompletedInBuildRuns_AddList_BuildProject() {
			var configuration = new Configuration
				{
					AssetTypeToken = "BuildProject",
					ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
					OrderByToken = "+BuildProject.Name",
					Filter2Token = "BuildProject.AssetState!='Closed';BuildProject.Scopes.Members=$Me"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Unlike the story and defect build project drop-downs, there is no $Me term here, so only
		/// the closed check applies.
		/// </summary>
		internal static IQuery2 BuildRunMVR_FoundDefects_Assign_BuildProject() {
			var configuration = new Configuration
				{
					AssetTypeToken = "BuildProject",
					ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
					OrderByToken = "+BuildProject.Name",
					Filter2Token = "BuildProject.AssetState!='Closed'"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the found-defects build project drop-down.
		/// </summary>
		internal static IQuery2 BuildRunMVR_CompletesPrimaryWorkitems_Assign_BuildProject() {
			var configuration = new Configuration
				{
					AssetTypeToken = "BuildProject",
					ColumnSelectionToken = "BuildProject.ID,BuildProject.Name",
					OrderByToken = "+BuildProject.Name",
					Filter2Token = "BuildProject.AssetState!='Closed'"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scope tree sorted by name only. Closed scopes are removed by an applicator, and Scope is
		/// not removed from the context.
		/// </summary>
		internal static IQuery2 EpicDashboardTrend_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.Name",
				Applicators = { ApplicatorManager.Common_BaseAsset_AssetState_NotClosed( filterMeta ), },
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Only closed members are excluded; there is no scope narrowing.
		/// </summary>
		internal static IQuery2 ProjectScorecard_Summary_Filter_Owner(IFilterMeta filterMeta) {
			// Members with ID and Name, sorted by name, and a single applicator.
			var configuration = new Configuration {
				AssetTypeToken = "Member",
				ColumnSelectionToken = "Member.ID,Member.Name",
				OrderByToken = "+Member.Name",
				Applicators = { ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta), },
			};

			return configuration.CreateQuery();
		}
		/// <summary>
		/// Excludes closed list values and orders them by Order.
		/// </summary>
		internal static IQuery2 ProjectScorecard_Summary_Filter_Status(IFilterMeta filterMeta) {
			// ID is requested along with Name, unlike most list-type queries here.
			var configuration = new Configuration {
				AssetTypeToken = "ScopeStatus",
				ColumnSelectionToken = "ScopeStatus.ID,ScopeStatus.Name",
				OrderByToken = "+ScopeStatus.Order",
				Applicators = { ApplicatorManager.Common_List_AssetState_Exclude_Closed(filterMeta), },
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the scorecard status filter, over ScopeStatus.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_Filter_Status(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "ScopeStatus",
				ColumnSelectionToken = "ScopeStatus.ID,ScopeStatus.Name",
				OrderByToken = "+ScopeStatus.Order",
				Applicators = { ApplicatorManager.Common_List_AssetState_Exclude_Closed(filterMeta), },
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Planning levels with ID and Name in Order sequence, excluding closed list values.
		/// </summary>
		internal static IQuery2 Planning_WorkitemPlanning_Filter_PlanningLevel(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "PlanningLevel",
				ColumnSelectionToken = "PlanningLevel.ID,PlanningLevel.Name",
				OrderByToken = "+PlanningLevel.Order",
				Applicators = { ApplicatorManager.Common_List_AssetState_Exclude_Closed(filterMeta), },
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Iterations narrowed only by the scheduled-scopes applicator for the scope context.
		/// </summary>
		internal static IQuery2 MyHomeTeamGettingStarted_IterationBurndown_Iteration(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
					ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// Same configuration as the burndown iteration filter above.
		/// </summary>
		internal static IQuery2 MyHomeTeamGettingStarted_TestStatus_Iteration(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators =
				{
					ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();			
		}

		/// <summary>
		/// The scope tree is ordered by end date. The closed-item toggle applicator follows the
		/// default asset state applicator.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Story_Filter_Scope(IFilterMeta filterMeta) {
			// ID comes before Name in the selection, and only the end date is used as the order
			// key.
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the story search scope filter.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Epic_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.EndDate",
				Applicators =
				{
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The scope applicator runs first, then the default asset state applicator and the
		/// closed-item toggle.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Story_Filter_Timebox(IFilterMeta filterMeta) {
			// The timebox scopes applicator for story search runs before the shared asset state
			// and closed-toggle applicators.
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Story_Filter_Timebox_Scopes(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams for story search, with the shared asset state and closed-toggle applicators.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Story_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the story search scope filter.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Defect_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The defect timebox scopes applicator runs first, then the shared pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Defect_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Defect_Filter_Timebox_Scopes(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams for defect search, with the same shared applicator pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Defect_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the story search scope filter.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Task_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Scope",
					ColumnSelectionToken = "Scope.ID,Scope.Name",
					TreeByRelationToken = "Scope.Parent",
					OrderByToken = "+Scope.EndDate",
					Applicators = {
						ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
						ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The task timebox scopes applicator runs first, then the shared pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Task_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Task_Filter_Timebox_Scopes(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams for task search, with the shared asset state and closed-toggle applicators.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Task_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
				ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Sorted by begin date and then end date, unlike the story, defect and task search scope
		/// trees, which sort by end date only.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Test_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.BeginDate,+Scope.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The test timebox scopes applicator runs first, then the shared pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Test_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Test_Filter_Timebox_Scopes(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams for test search, with the shared applicator pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Test_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test set scope tree, sorted by end date.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_TestSet_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The test set timebox scopes applicator runs first, then the shared pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_TestSet_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Timebox",
				ColumnSelectionToken = "Timebox.ID,Timebox.Name",
				OrderByToken = "+Timebox.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_TestSet_Filter_Timebox_Scopes(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams for test set search, with the shared applicator pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_TestSet_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Request scope tree, sorted by begin date and then end date.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Request_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.BeginDate,+Scope.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// This has no applicators, so all teams in the default context are listed.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Issue_Filter_Team() {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Issue scope tree, sorted by begin date and then end date, with the shared applicator
		/// pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_Issue_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Scope",
					ColumnSelectionToken = "Scope.ID,Scope.Name",
					TreeByRelationToken = "Scope.Parent",
					OrderByToken = "+Scope.BeginDate,+Scope.EndDate",
					Applicators = {
						ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
						ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
					}
				};

			return configuration.CreateQuery();
		}
		/// <summary>
		/// Regression test scope tree, sorted by end date.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_RegressionTest_Filter_Scope(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				OrderByToken = "+Scope.EndDate",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta)
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams for regression test search, with the shared applicator pair.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_RegressionTest_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Test categories in Order sequence, with the shared asset state and closed-toggle
		/// applicators.
		/// </summary>
		internal static IQuery2 Lists_Popups_Search_RegressionTest_Filter_Category(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "TestCategory",
				ColumnSelectionToken = "TestCategory.Name",
				OrderByToken = "+TestCategory.Order",
				Applicators = {
					ApplicatorManager.Lists_Popups_Search_Common_Default_AssetState(filterMeta),
					ApplicatorManager.Lists_Popups_Search_Common_Filter_IncludeClosed(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Regression test statuses narrowed by the regression test search scopes applicator.
		/// </summary>
		internal static IQuery2 SearchRegressionTestStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "RegressionTestStatus",
				ColumnSelectionToken = "RegressionTestStatus.Name",
				OrderByToken = "+RegressionTestStatus.Order",
				Applicators = { ApplicatorManager.Lists_Popups_Search_RegressionTest_Filter_RegressionTestStatus_Scopes(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story statuses narrowed by the story search scopes applicator.
		/// </summary>
		internal static IQuery2 SearchFilterStoryStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "StoryStatus",
					ColumnSelectionToken = "StoryStatus.Name",
					OrderByToken = "+StoryStatus.Order",
					Applicators = { ApplicatorManager.Lists_Popups_Search_Story_Filter_StoryStatus_Scopes(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic statuses narrowed by the epic search scopes applicator.
		/// </summary>
		internal static IQuery2 SearchFilterEpicStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "EpicStatus",
				ColumnSelectionToken = "EpicStatus.Name",
				OrderByToken = "+EpicStatus.Order",
				Applicators = { ApplicatorManager.Lists_Popups_Search_Epic_Filter_EpicStatus_Scopes(filterMeta), }
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The defect search lists StoryStatus assets and narrows them with a defect-specific
		/// scopes applicator.
		/// </summary>
		internal static IQuery2 SearchFilterDefectStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "StoryStatus",
					ColumnSelectionToken = "StoryStatus.Name",
					OrderByToken = "+StoryStatus.Order",
					Applicators = {
						ApplicatorManager.Lists_Popups_Search_Defect_Filter_StoryStatus_Scopes(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The test set search also lists StoryStatus assets, with a test-set-specific scopes
		/// applicator.
		/// </summary>
		internal static IQuery2 SearchFilterTestSetStatus(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "StoryStatus",
					ColumnSelectionToken = "StoryStatus.Name",
					OrderByToken = "+StoryStatus.Order",
					Applicators = {ApplicatorManager.Lists_Popups_Search_TestSet_Filter_StoryStatus_Scopes(filterMeta),}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// No order token is set, so the default order attribute applies if present.
		/// </summary>
		internal static IQuery2 Ideas_IdeaList_Status() {
			// ID and Name are requested, and there are no applicators.
			var configuration = new Configuration
				{
					AssetTypeToken = "IdeaStatus",
					ColumnSelectionToken = "IdeaStatus.ID,IdeaStatus.Name",
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Idea categories narrowed by the forum applicator, with no order token.
		/// </summary>
		internal static IQuery2 Ideas_IdeaList_Category(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "IdeaCategory",
					ColumnSelectionToken = "IdeaCategory.ID,IdeaCategory.Name",
					Applicators = { ApplicatorManager.Ideas_IdeaList_Category_Forum(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// The forum applicator excludes read-only forums.
		/// </summary>
		internal static IQuery2 Ideas_IdeaList_Forum(IFilterMeta filterMeta) {
			// IdeaForum's Title, not a Name column, is requested together with ID.
			var configuration = new Configuration
				{
					AssetTypeToken = "IdeaForum",
					ColumnSelectionToken = "IdeaForum.ID,IdeaForum.Title",
					Applicators = { ApplicatorManager.Ideas_IdeaList_Forum_ExcludeReadOnly(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story context is removed, closed themes are dropped by the token filter, and the idea
		/// stories scope applicator follows.
		/// </summary>
		internal static IQuery2 Ideas_IdeaRelationships_IdeaStoriesList_Assign_ThemeDropdown(
			IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Story",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.Ideas_IdeaRelationships_IdeaStoriesList_Assign_ThemeDropdown_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same configuration as the idea list status query.
		/// </summary>
		internal static IQuery2 Ideas_BaseAssetIdeaList_Assign_Status() {
			var configuration = new Configuration
				{
					AssetTypeToken = "IdeaStatus",
					ColumnSelectionToken = "IdeaStatus.ID,IdeaStatus.Name",
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Idea categories narrowed by the base asset idea list forum applicator.
		/// </summary>
		internal static IQuery2 Ideas_BaseAssetIdeaList_Assign_Category(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "IdeaCategory",
					ColumnSelectionToken = "IdeaCategory.ID,IdeaCategory.Name",
					Applicators = { ApplicatorManager.Ideas_BaseAssetIdeaList_Assign_Category_Forum(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Forums with ID and Title and no applicators, so read-only forums are not excluded here.
		/// </summary>
		internal static IQuery2 Ideas_BaseAssetIdeaList_Assign_Forum() {
			var configuration = new Configuration
				{
					AssetTypeToken = "IdeaForum",
					ColumnSelectionToken = "IdeaForum.ID,IdeaForum.Title",
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same scope tree tokens as the template popups.
		/// </summary>
		internal static IQuery2 StoryPlanning_CopyTaskTestList_Filter_Scope() {
			var configuration = new Configuration
				{
					AssetTypeToken = "Scope",
					ColumnSelectionToken = "Scope.Name,Scope.ID",
					TreeByRelationToken = "Scope.Parent",
					OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
					IgnoreContextToken = "Scope",
					Filter2Token = "Scope.AssetState!='Closed'"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Theme tree for copying tasks and tests, with the asset state applicator before the scope
		/// applicator.
		/// </summary>
		internal static IQuery2 StoryPlanning_CopyTaskTestList_Filter_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					OrderByToken = "+Theme.Name",
					Applicators = {
						ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Theme_AssetState(filterMeta),
						ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Theme_Scope(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams linked to $Scope through their workitems, with the copy list asset state and scope
		/// context applicators.
		/// </summary>
		internal static IQuery2 StoryPlanning_CopyTaskTestList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					Filter2Token = "Team.Workitems.Scope=$Scope",
					Applicators =
						{
							ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Team_AssetState(filterMeta),
							ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
						}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Timeboxes for copying, with asset state, closed and then scheduled-scopes applicators.
		/// </summary>
		internal static IQuery2 StoryPlanning_CopyTaskTestList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Timebox",
					ColumnSelectionToken = "Timebox.ID,Timebox.Name",
					OrderByToken = "+Timebox.EndDate",
					Applicators = {
						ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Timebox_AssetState(filterMeta),
						ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Timebox_Closed(filterMeta),
						ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Owners for copying tasks and tests, name only.
		/// </summary>
		internal static IQuery2 StoryPlanning_CopyTaskTestList_Filter_Owner(IFilterMeta filterMeta) {
			var configuration = new Configuration
				{
					AssetTypeToken = "Member",
					ColumnSelectionToken = "Member.Name",
					OrderByToken = "+Member.Name",
					Applicators = {
						ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Owner_AssetState(filterMeta),
						ApplicatorManager.StoryPlanning_CopyTaskTestList_Filter_Owner_Scope(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same tokens as the story planning copy scope filter.
		/// </summary>
		internal static IQuery2 DefectPlanning_CopyTaskTestList_Filter_Scope() {
			var configuration = new Configuration
				{
					AssetTypeToken = "Scope",
					ColumnSelectionToken = "Scope.Name,Scope.ID",
					TreeByRelationToken = "Scope.Parent",
					OrderByToken = "+Scope.Name,+Scope.EndDate,+Scope.BeginDate",
					IgnoreContextToken = "Scope",
					Filter2Token = "Scope.AssetState!='Closed'"
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Ignores Scope and Timebox context, and excludes timeboxes by state code rather than
		/// asset state.
		/// </summary>
		internal static IQuery2 TeamRoom_Iteration(IFilterMeta filterMeta) {
			// The state code exclusion runs before the schedule context applicator.
			var configuration = new Configuration {
					AssetTypeToken = "Timebox",
					ColumnSelectionToken = "Timebox.ID,Timebox.Name",
					OrderByToken = "+Timebox.EndDate",
					IgnoreContextToken = "Scope,Timebox",
					Applicators = {
						ApplicatorManager.Common_Timebox_State_Code_Exclude_Closed(filterMeta),
						ApplicatorManager.Common_Timebox_Schedule_Include_ScheduleContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Uses the same member filter as the stand-up boards, but takes scope and iteration from
		/// the team room applicators.
		/// </summary>
		internal static IQuery2 TeamRoom_StoryBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
			// The filter string is built by concatenation and has the same text as the stand-up
			// board queries. The team room scope applicator precedes the team room iteration
			// applicator.
			var configuration = new Configuration {
					AssetTypeToken = "Member",
					ColumnSelectionToken = "Member.Name",
					OrderByToken = "+Member.Name",
					Filter2Token =
						"Member.AssetState!='Closed';"
						+ "(Member.WorksOn=$Scope|+Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox])",
					Applicators = {
						ApplicatorManager.TeamRoom_Scope(filterMeta),
						ApplicatorManager.TeamRoom_Iteration(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Team room story board theme tree, with the asset state applicator before the scope
		/// applicator.
		/// </summary>
		internal static IQuery2 TeamRoom_StoryBoard_Filter_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					OrderByToken = "+Theme.Name",
					Applicators = {
						ApplicatorManager.TeamRoom_StoryBoard_Filter_Theme_AssetState(filterMeta),
						ApplicatorManager.TeamRoom_StoryBoard_Filter_Theme_Scope(filterMeta)
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same concatenated filter and applicators as the story board show-owner query.
		/// </summary>
		internal static IQuery2 TeamRoom_TaskBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Member",
					ColumnSelectionToken = "Member.Name",
					OrderByToken = "+Member.Name",
					Filter2Token =
						"Member.AssetState!='Closed';"
						+ "(Member.WorksOn=$Scope|+Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox])",
					Applicators = {
						ApplicatorManager.TeamRoom_Scope(filterMeta),
						ApplicatorManager.TeamRoom_Iteration(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Team room task board theme tree.
		/// </summary>
		internal static IQuery2 TeamRoom_TaskBoard_Filter_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					OrderByToken = "+Theme.Name",
					Applicators = {
						ApplicatorManager.TeamRoom_TaskBoard_Filter_Theme_AssetState(filterMeta),
						ApplicatorManager.TeamRoom_TaskBoard_Filter_Theme_Scope(filterMeta)
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same filter text and applicators as the other team room show-owner queries.
		/// </summary>
		internal static IQuery2 TeamRoom_TestBoard_Filter_ShowOwner(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Member",
					ColumnSelectionToken = "Member.Name",
					OrderByToken = "+Member.Name",
					Filter2Token =
						"Member.AssetState!='Closed';" +
							"(Member.WorksOn=$Scope|+Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox])",
					Applicators = {
						ApplicatorManager.TeamRoom_Scope(filterMeta),
						ApplicatorManager.TeamRoom_Iteration(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Team room test board theme tree.
		/// </summary>
		internal static IQuery2 TeamRoom_TestBoard_Filter_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					OrderByToken = "+Theme.Name",
					Applicators = {
						ApplicatorManager.TeamRoom_TestBoard_Filter_Theme_AssetState(filterMeta),
						ApplicatorManager.TeamRoom_TestBoard_Filter_Theme_Scope(filterMeta)
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Lists members who participate in $TeamRoom. The team room applicator follows.
		/// </summary>
		internal static IQuery2 TeamRoom_ShowOwner(IFilterMeta filterMeta) {
			// Only Name is requested, and members are sorted by name.
			var configuration = new Configuration {
					AssetTypeToken = "Member",
					ColumnSelectionToken = "Member.Name",
					OrderByToken = "+Member.Name",
					Filter2Token = "Member.ParticipatesIn=$TeamRoom",
					Applicators = {ApplicatorManager.TeamRoom_TeamRoom(filterMeta),}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Goal priorities in Order sequence, with the shared active-list applicator.
		/// </summary>
		internal static IQuery2 TeamRoom_GoalList_Filter_Priority(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "GoalPriority",
					ColumnSelectionToken = "GoalPriority.Name",
					OrderByToken = "+GoalPriority.Order",
					Applicators = {ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta),}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Goal categories in Order sequence, with the shared active-list applicator.
		/// </summary>
		internal static IQuery2 TeamRoom_GoalList_Filter_Category(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "GoalCategory",
					ColumnSelectionToken = "GoalCategory.Name",
					OrderByToken = "+GoalCategory.Order",
					Applicators = {ApplicatorManager.Common_List_Filter_Active_In_ScopeContext(filterMeta),}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams qualify through issues or workitems in $Scope, as in the workitem planning issue
		/// team filter.
		/// </summary>
		internal static IQuery2 TeamRoom_IssueList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					Filter2Token = "(Team.Issues.Scope=$Scope|Team.Workitems.Scope=$Scope)",
					Applicators = {
						ApplicatorManager.TeamRoom_IssueList_Filter_Team_AssetState(filterMeta),
						ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Retrospective timeboxes, with asset state, check-closed and scheduled-scopes
		/// applicators, in that order.
		/// </summary>
		internal static IQuery2 TeamRoom_RetrospectivesList_Filter_Timebox(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Timebox",
					ColumnSelectionToken = "Timebox.ID,Timebox.Name",
					OrderByToken = "+Timebox.EndDate",
					Applicators = {
						ApplicatorManager.TeamRoom_RetrospectivesList_Filter_Timebox_AssetState(filterMeta),
						ApplicatorManager.TeamRoom_RetrospectivesList_Filter_Timebox_CheckClosed(filterMeta),
						ApplicatorManager.Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member labels with Scope removed from the context.
		/// </summary>
		internal static IQuery2 TeamRoom_MemberPlanning_MemberList_MemberGroup() {
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member planning theme tree, with the asset state applicator before the scope applicator.
		/// </summary>
		internal static IQuery2 TeamRoom_MemberPlanning_Theme(IFilterMeta filterMeta) {
			var configuration = new Configuration
			{
				AssetTypeToken = "Theme",
				ColumnSelectionToken = "Theme.ID,Theme.Name",
				TreeByRelationToken = "Theme.Parent",
				OrderByToken = "+Theme.Name",
				Applicators = {
				ApplicatorManager.TeamRoom_MemberPlanning_Filter_Theme_AssetState(filterMeta),
				ApplicatorManager.TeamRoom_MemberPlanning_Filter_Theme_Scope(filterMeta),
				},
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Uses the planning room variant of the active-list applicator.
		/// </summary>
		public static IQuery2 PlanningRoom_EpicBoard_Filter_Category(
			IFilterMeta filterMeta) {
			// Epic categories in Order sequence, Name only.
			var configuration = new Configuration
				{
					AssetTypeToken = "EpicCategory",
					ColumnSelectionToken = "EpicCategory.Name",
					OrderByToken = "+EpicCategory.Order",
					Applicators =
						{
							ApplicatorManager.PlanningRoom_EpicBoard_List_Filter_Active_In_ScopeContext(
								filterMeta),
						}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Members are narrowed by the epic board owner scope applicator, after closed members are
		/// removed.
		/// </summary>
		public static IQuery2 PlanningRoom_EpicBoard_Filter_Owner(IFilterMeta filterMeta) {
			// Only Name is requested, and members are sorted by name.
			var configuration = new Configuration
				{
					AssetTypeToken = "Member",
					ColumnSelectionToken = "Member.Name",
					OrderByToken = "+Member.Name",
					Applicators =
						{
							ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
							ApplicatorManager.PlanningRoom_EpicBoard_Filter_Owner_Scope(filterMeta),
						}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Member labels for adding members to the planning room.
		/// </summary>
		internal static IQuery2 PlanningRoom_AddMember_MemberGroup() {
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Scope tree that keeps the Scope context and drops closed scopes through the token
		/// filter.
		/// </summary>
		internal static IQuery2 PlanningRoom_Project() {
			var configuration = new Configuration
			{
				AssetTypeToken = "Scope",
				ColumnSelectionToken = "Scope.ID,Scope.Name",
				OrderByToken = "+Scope.Name",
				TreeByRelationToken = "Scope.Parent",
				Filter2Token = "Scope.AssetState!='Closed'",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same member label query as the planning room add-member one.
		/// </summary>
		internal static IQuery2 PlanningRoom_RemoveMember_MemberGroup() {
			var configuration = new Configuration
			{
				AssetTypeToken = "MemberLabel",
				ColumnSelectionToken = "MemberLabel.ID,MemberLabel.Name",
				OrderByToken = "+MemberLabel.Name",
				IgnoreContextToken = "Scope",
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Teams qualify through issues or workitems in $Scope. The planning room asset state
		/// applicator runs before the scope context applicator.
		/// </summary>
		internal static IQuery2 PlanningRoom_IssueList_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
				AssetTypeToken = "Team",
				ColumnSelectionToken = "Team.ID,Team.Name",
				OrderByToken = "+Team.Name",
				Filter2Token = "(Team.Issues.Scope=$Scope|Team.Workitems.Scope=$Scope)",
				Applicators = { 
					ApplicatorManager.PlanningRoom_IssueList_Filter_Team_AssetState(filterMeta),
					ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Story context is removed and closed themes are dropped by the token filter before the
		/// downstream scope applicator runs.
		/// </summary>
		internal static IQuery2 Dependencies_AssignDownstream_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Story",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.Dependencies_AssignDownstream_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same as the downstream theme drop-down, but with the upstream scope applicator.
		/// </summary>
		internal static IQuery2 Dependencies_AssignUpstream_ThemeDropdown(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Theme",
					ColumnSelectionToken = "Theme.ID,Theme.Name",
					TreeByRelationToken = "Theme.Parent",
					IgnoreContextToken = "Story",
					Filter2Token = "Theme.AssetState!='Closed'",
					Applicators = { ApplicatorManager.Dependencies_AssignUpstream_Scope(filterMeta), }
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Ignores the Scope context and filters on $PrimaryScope instead. The primary scope
		/// context applicator runs after the closed filter.
		/// </summary>
		internal static IQuery2 Roadmap_NamedView_DropDown(IFilterMeta filterMeta) {
			// Roadmaps with ID and Name, sorted by name.
			var configuration = new Configuration{
					AssetTypeToken = "Roadmap",
					ColumnSelectionToken = "Roadmap.ID,Roadmap.Name",
					OrderByToken = "+Roadmap.Name",
					IgnoreContextToken = "Scope",
					Filter2Token = "Roadmap.Scope=$PrimaryScope",
					Applicators = {
						ApplicatorManager.Common_BaseAsset_AssetState_NotClosed(filterMeta),
						ApplicatorManager.Common_Context_PrimaryScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Roadmap teams, linked to $Scope through their workitems.
		/// </summary>
		internal static IQuery2 Roadmap_Filter_Team(IFilterMeta filterMeta) {
			var configuration = new Configuration {
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					Filter2Token = "Team.Workitems.Scope=$Scope",
					Applicators = {
						ApplicatorManager.Planning_WorkitemPlanning_Roadmapping_Filter_Team_AssetState(filterMeta),
						ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Epic board teams, linked to $Scope through their workitems.
		/// </summary>
		internal static IQuery2 EpicBoard_Filter_Team(IFilterMeta filterMeta) {

			var configuration = new Configuration {
					AssetTypeToken = "Team",
					ColumnSelectionToken = "Team.ID,Team.Name",
					OrderByToken = "+Team.Name",
					Filter2Token = "Team.Workitems.Scope=$Scope",
					Applicators = {
						ApplicatorManager.Planning_WorkitemPlanning_EpicBoard_Filter_Team_AssetState(filterMeta),
						ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta),
					}
				};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// No applicators and no context removal, so every level visible in the default context is
		/// listed, sorted by name.
		/// </summary>
		public static IQuery2 StrategicThemesLevel(IFilterMeta filterMeta) {
			// Only Name is requested, and the order is by level name rather than by an Order
			// attribute.
			var configuration = new Configuration {
				AssetTypeToken = "StrategicThemeLevel",
				ColumnSelectionToken = "StrategicThemeLevel.Name",
				OrderByToken = "+StrategicThemeLevel.Name"
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Same pattern as the Epic variants, applied to PrimaryWorkitem with the asset-state based
		/// exclusion.
		/// </summary>
		internal static IQuery2 Backlog_ConditionallyIncludeClosedBasedOnAssetState(
			IFilterResolver showClosedResolver,
			IFilterMeta filterMeta) {
			// Resolver and modifier are paired in one DefaultApplicator, which is the only
			// applicator on the PrimaryWorkitem query.
			var configuration = new Configuration {
				AssetTypeToken = "PrimaryWorkitem",
				Applicators = {
					new DefaultApplicator(
						showClosedResolver,
						ModifierManager.Common.BaseAsset.AssetState.ExcludeClosedAssetState(filterMeta)),
				}
			};

			return configuration.CreateQuery();
		}

		/// <summary>
		/// Describes one drop-down query as meta tokens plus applicators. Set either
		/// AssetTypeToken, or both RootOid and RelationToken; CreateQuery then turns the
		/// description into an IQuery2.
		/// </summary>
		public class Configuration {
			/// <summary>
			/// Starting oid for a root-relation query. It is only used when RelationToken is also
			/// set.
			/// </summary>
			public Oid RootOid { get; set; }

			/// <summary>
			/// Meta token of the relation followed from RootOid, such as 'Scope.ChildrenAndMe'. It
			/// is resolved through the Relation property.
			/// </summary>
			public string RelationToken { get; set; }
			/// <summary>
			/// Asset type name such as 'Timebox'. It is resolved through the AssetType property,
			/// and a non-null value is enough to make an asset-type query when no root relation is
			/// set.
			/// </summary>
			public string AssetTypeToken { get; set; }
			/// <summary>
			/// Relation that turns the result into a tree, such as 'Theme.Parent'. When it is null,
			/// CreateBaseQuery builds a flat query.
			/// </summary>
			public string TreeByRelationToken { get; set; }
			/// <summary>
			/// Comma-separated attribute tokens, such as 'Member.ID,Member.Name'. ApplySelection
			/// keeps only those related to the query's asset type.
			/// </summary>
			public string ColumnSelectionToken { get; set; }
			/// <summary>
			/// Comma-separated sort keys with direction signs. When it is null, ordering falls back
			/// to the type's default order attribute.
			/// </summary>
			public string OrderByToken { get; set; }
			/// <summary>
			/// Passed to Paging as it stands, and only when it is non-null.
			/// </summary>
			public string PagingToken { get; set; }
			/// <summary>
			/// Filter text parsed into QueryFilter2. Only $Me among its variables is bound by this
			/// class.
			/// </summary>
			public string Filter2Token { get; set; }
			/// <summary>
			/// Comma-separated asset type names removed from the query context in the last context
			/// step.
			/// </summary>
			public string IgnoreContextToken { get; set; }

			/// <summary>
			/// The field is readonly, but the list itself is mutable. The collection initializers
			/// in QueryManager add to it after construction.
			/// </summary>
			public readonly IList<IFilterApplicator> Applicators = new List<IFilterApplicator> {};

			/// <summary>
			/// Builds the query in a fixed order. The base query must exist first, because every
			/// later step reads or writes its AssetType, Context or FilterContext. The token filter
			/// is set before the applicators run, so an applicator always sees a query that already
			/// carries Filter2Token's filter. Selection comes after the applicators, so the columns
			/// are chosen against the query's final asset type.
			/// </summary>
			public IQuery2 CreateQuery() {
				// Ordering comes next because it reads q.AssetType, which the base query provides.
				var query = CreateBaseQuery();
				ApplyOrdering(query);
				ApplyFilter(query);
				// The applicators run after ordering, so an applicator that changes OrderBy keeps
				// its change, because nothing later in this method sets OrderBy again.
				ApplyApplicators(query);
				ApplySelection(query);
				// The default context map has to be applied before the ignored contexts are
				// removed. In the other order the map could put an ignored asset type back into
				// the context, and the drop-down would be scoped again.
				ApplyContextMap(query);
				// $Me is bound after the applicators, so any $Me value an applicator put into
				// FilterContext is overwritten by the logged-in user.
				ApplyFilterContext(query);
				// This must stay after ApplyContextMap, for the reason given above. An
				// IgnoreContextToken such as "Scope,Timebox" only takes effect if it runs last
				// among the context steps.
				ApplyIgnoreContext(query);
				// Paging is set last. It is only set when a PagingToken is given; otherwise the
				// query keeps its own default paging.
				ApplyPaging(query);
				// The same query object has been changed in place by every step and is returned as
				// is.
				return query;
			}

			/// <summary>
			/// Picks the query form. A root-plus-relation query wins over an asset-type query when
			/// both RootOid and RelationToken are set. Either form becomes a tree when
			/// TreeByRelationToken is set.
			/// </summary>
			private IQuery2 CreateBaseQuery() {
				// RootOid comes from Global.ContextManager.PrimaryScopeContext in the release
				// planning scope filters, and those set no AssetTypeToken. If that context is
				// null, neither branch matches and the method throws.
				if (IsRootRelationQuery) {
					// Tree form of the root-relation query: the relation is followed from RootOid
					// and the results are arranged by TreeByRelation.
					if (IsTreeQuery) {
						return new Query2(RootOid, Relation, TreeByRelation);
					}

					// The false argument asks for a plain, non-tree relation query from the root.
					return new Query2(RootOid, Relation, false);
				}

				// With no root relation, a non-null AssetTypeToken decides. A RootOid set on its
				// own is ignored here.
				if (IsAssetTypeQuery) {
					// Example: Theme with 'Theme.Parent' gives Query2(AssetType, TreeByRelation),
					// while Member with no tree token falls to the plain Query2(AssetType).
					if (IsTreeQuery) {
						return new Query2(AssetType, TreeByRelation);
					}

					return new Query2(AssetType);
				}

				// This is reached when there is no usable root relation and no AssetTypeToken. A
				// Configuration must set one of the two.
				throw new Exception("Invalid query configuration");
			}

			/// <summary>
			/// Tests only the token, not whether the meta model knows the name; resolution happens
			/// later through AssetType.
			/// </summary>
			private bool IsAssetTypeQuery {
				get { return AssetTypeToken != null; }
			}

			private bool IsRootRelationQuery {
				// Both values are needed; a RootOid without a RelationToken falls through to the
				// asset-type check.
				get { return RootOid != null && RelationToken != null; }
			}

			/// <summary>
			/// Shared by both query forms to choose the tree constructor.
			/// </summary>
			private bool IsTreeQuery {
				get { return TreeByRelationToken != null; }
			}

			/// <summary>
			/// An explicit OrderByToken replaces any ordering outright. Without one, the asset
			/// type's default order attribute becomes the major ascending sort, and only when that
			/// attribute exists.
			/// </summary>
			private void ApplyOrdering(IQuery2 q) {
				// An explicit token takes priority over the type's default.
				if (OrderByToken != null) {
					// The token lists sort keys in priority order, each with its direction sign.
					// For example "+StoryStatus.Team.Key,+StoryStatus.Order" groups statuses by
					// team key first, then orders them within each team.
					q.OrderBy = OrderBy.FromToken(OrderByToken, Global.MetaModel);
					// Returning here skips the default-order step, so an explicit token never gets
					// the type's default attribute added to it.
					return;
				}

				// With no token, as in the IdeaStatus queries, the default attribute becomes the
				// major ascending sort on top of the OrderBy the base query already had.
				if (q.AssetType.DefaultOrderByAttribute != null) {
					q.OrderBy = q.OrderBy.MajorSort(q.AssetType.DefaultOrderByAttribute, Order.Ascending);
				}
			}

			/// <summary>
			/// Only $Me is bound in FilterContext by this class. Any other $ variable in
			/// Filter2Token, such as $Scope or $Timebox, is left for the applicators to supply.
			/// </summary>
			private void ApplyFilter(IQuery2 q) {
				// A null token leaves Filter2 as the base query created it; a non-null token
				// replaces it outright.
				if (Filter2Token != null) {
					q.Filter2 = new QueryFilter2(Filter2Token, Global.MetaModel);
				}
			}

			/// <summary>
			/// Applicators run in list order, so a later applicator acts on the query as the
			/// earlier ones left it. Reordering an Applicators list can change the result.
			/// </summary>
			private void ApplyApplicators(IQuery2 q) {
				// Every applicator receives the same query object, and no return value is used, so
				// each one works by changing that object.
				foreach (IFilterApplicator applicator in Applicators) {
					applicator.ModifyQuery(q);
				}
			}

			/// <summary>
			/// Only listed columns whose asset type is related to the query's asset type, in either
			/// direction of inheritance, are kept. This lets a root-relation query over Scope keep
			/// "Scope.Name,Scope.ID".
			/// </summary>
			private void ApplySelection(IQuery2 q) {
				// Example: a Member query with 'Member.Name' keeps that column, then adds
				// AssetState and IsInactive if Member defines them, for up to three attributes in
				// all.
				var assetType = q.AssetType;
				var selection = new AttributeSelection(ColumnSelection
					.Where(attdef => assetType.Is(attdef.AssetType) || attdef.AssetType.Is(assetType)));
				// AssetState is always selected when the type has it, even if the token omits it.
				// Callers can then tell closed or dead items apart without listing the column.
				if (assetType.TryGetAttributeDefinition("AssetState", out var assetState)) {
					selection.Add(assetState);
				}

				// IsInactive is added on the same terms, for types that define it.
				if (assetType.TryGetAttributeDefinition("IsInactive", out var inactive)) {
					selection.Add(inactive);
				}
				// This replaces any earlier q.Selection, including one an applicator set.
				q.Selection = selection;
			}

			/// <summary>
			/// Applies the shared default context map to this query's context. The ignore step
			/// removes entries afterwards.
			/// </summary>
			private static void ApplyContextMap(IQuery2 q) {
				// The map is applied to q.Context in place through the shared
				// Global.DefaultContextMap.
				Global.DefaultContextMap.ApplyToContext(q.Context);
			}

			/// <summary>
			/// When nobody is logged in, $Me stays unbound. The BuildProject queries filtering on
			/// "Scopes.Members=$Me" then run with that variable unset.
			/// </summary>
			private static void ApplyFilterContext(IQuery2 q) {
				// The logged-in user is the only value checked here, and $Me is the only variable
				// bound.
				if (Security.LoggedInUser != null) {
					q.FilterContext["$Me"] = Security.LoggedInUser;
				}
			}

			/// <summary>
			/// Each asset type named in IgnoreContextToken is taken out of the query context, so
			/// the drop-down is not narrowed by the current item of that type.
			/// </summary>
			private void ApplyIgnoreContext(IQuery2 q) {
				// Example: 'Scope,Timebox' yields two asset types, and Remove is called on the
				// context for each of them in turn.
				foreach (IAssetType ignoredAssetType in IgnoreContext) {
					q.Context.Remove(ignoredAssetType);
				}
			}

			/// <summary>
			/// Paging is only applied when a token is set.
			/// </summary>
			private void ApplyPaging(IQuery2 q) {
				// Without a token, the query's paging stays as CreateBaseQuery left it.
				if (PagingToken != null) {
					q.Paging = new Paging(PagingToken);
				}
			}

			/// <summary>
			/// These properties resolve their tokens through Global.MetaModel on every read. They
			/// are not cached; each CreateQuery looks them up again.
			/// </summary>
			private IAssetType AssetType {
				// Read by CreateBaseQuery, and only after IsAssetTypeQuery has confirmed that the
				// token is non-null.
				get { return Global.MetaModel.GetAssetType(AssetTypeToken); }
			}

			private IAttributeDefinition Relation {
				// Read only in the root-relation branch, where RelationToken is known to be
				// non-null.
				get { return Global.MetaModel.GetAttributeDefinition(RelationToken); }
			}

			private IAttributeDefinition TreeByRelation {
				// Read only when IsTreeQuery holds, so the token is non-null here.
				get { return Global.MetaModel.GetAttributeDefinition(TreeByRelationToken); }
			}

			/// <summary>
			/// The token is parsed again here and then filtered in ApplySelection.
			/// </summary>
			private IEnumerable<IAttributeDefinition> ColumnSelection {
				// Each read builds a new AttributeSelection from the token, and ApplySelection
				// then filters that sequence.
				get { return new AttributeSelection(ColumnSelectionToken, Global.MetaModel); }
			}

			/// <summary>
			/// A null IgnoreContextToken is passed straight through to AssetTypeSelection.
			/// </summary>
			private AssetTypeSelection IgnoreContext {
				// Each read builds a new selection from IgnoreContextToken through the shared meta
				// model.
				get { return new AssetTypeSelection(IgnoreContextToken, Global.MetaModel); }
			}
		}
	}
}
