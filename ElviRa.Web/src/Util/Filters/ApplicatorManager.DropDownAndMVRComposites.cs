/*
 * Builds filter applicators for epic breakdown planning lists, epic dashboard hierarchies, parent
 * drop-downs, and the MVR assign and default views. Every factory takes the same IFilterMeta and
 * returns an IFilterApplicator. A leaf is a DefaultApplicator that pairs a resolver from
 * ResolverManager, usually given filterMeta, with a modifier from ModifierManager. A composite is
 * a MultiApplicator that carries a path-style name and an array of children, which it gets by
 * calling other ApplicatorManager factories with the same filterMeta. Each call therefore
 * constructs new DefaultApplicator and MultiApplicator objects rather than returning earlier ones.
 */
namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {
		/// <summary>
		/// Leaf for the epic breakdown list's asset-state condition. Its resolver comes from the
		/// EpicBreakdownList.Default branch, while the ShowClosed, ShowBacklogItem and TrackedOnly
		/// leaves below use the .Filter branch. It is paired with EpicList.DefaultAssetState,
		/// which, like the other EpicList modifiers here, also receives filterMeta. It has no
		/// ApplicatorName attribute. All three breakdown composites in this file list it as their
		/// first child.
		/// </summary>
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_AssetState(
ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Default.AssetState(filterMeta),
				ModifierManager.EpicList.DefaultAssetState(filterMeta)
			);
		}

		/// <summary>
		/// Pairs the ShowClosed resolver with the EpicList.AssetStateClosed modifier. It has no
		/// ApplicatorName attribute. Each of the three breakdown composites lists it second, right
		/// after the AssetState leaf.
		/// </summary>
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_ShowClosed(
ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.ShowClosed(filterMeta),
				ModifierManager.EpicList.AssetStateClosed(filterMeta)
			);
		}

		/// <summary>
		/// The resolver method is ShowBacklogItems (plural) and the modifier is
		/// EpicList.ShowPrimaryWorkitem, so tracing this leaf means searching all three names.
		/// EpicBreakdownListNew/Filters and the Subquery composite use it; the original
		/// EpicBreakdownList/Filters does not.
		/// </summary>
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_ShowBacklogItem(
ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.ShowBacklogItems(filterMeta),
				ModifierManager.EpicList.ShowPrimaryWorkitem(filterMeta)
			);
		}

		/// <summary>
		/// Pairs the TrackedOnly resolver with ModifierManager.Null() rather than an EpicList
		/// modifier. Of the three breakdown composites, only EpicBreakdownListNew/Filters includes
		/// it.
		/// </summary>
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_TrackedOnly(
ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.TrackedOnly(filterMeta),
				ModifierManager.Null()
			);
		}

		/// <summary>
		/// Unlike the four leaves above, this one carries its own ApplicatorName path. Its modifier
		/// comes from the shared Common.Context group and is built without filterMeta, so only the
		/// resolver receives the request's filter data.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/EffectiveAssetState")]
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_EffectiveAssetState(
			ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.EffectiveAssetState(filterMeta),
				ModifierManager.Common.Context.EffectiveAssetState()
			);
		}

		/// <summary>
		/// Original epic breakdown composite with ten children: the shared AssetState and
		/// ShowClosed leaves, then Filter_* applicators for scope, team, theme, status, epic,
		/// owner, strategic theme and category. C# evaluates an array initializer left to right, so
		/// the child factories run in the listed order, each with the same filterMeta.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("Planning/WorkitemPlanning/EpicBreakdownList/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Planning_WorkitemPlanning_EpicBreakdownList_AssetState(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_ShowClosed(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Scope(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Team(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Status(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Epic(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_StrategicTheme(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Category(filterMeta)
				});
		}

		/// <summary>
		/// Extended breakdown composite with 21 children. It reuses the factories without the New
		/// prefix for AssetState, ShowClosed, Scope, EpicRoot and Theme. It switches team, status,
		/// epic, owner, strategic theme and category to their EpicBreakdownListNew variants. It
		/// adds target team, backlog team, tagged-with, ShowBacklogItem, EffectiveAssetState and
		/// TrackedOnly. Epic, EpicRoot, Owner and StrategicTheme each get an _Unassigned companion
		/// placed directly after them.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filters(
			ElviRa.Web.Filters.IFilterMeta filterMeta) {

			// Theme is the last element here, whereas the original list places it after team. The
			// factory called is the same Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme
			// in both lists.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("Planning/WorkitemPlanning/EpicBreakdownListNew/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Planning_WorkitemPlanning_EpicBreakdownList_AssetState(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_ShowClosed(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Scope(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Team(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_TargetTeam(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_BacklogTeam(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Status(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Epic(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Epic_Unassigned(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_EpicRoot(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_EpicRoot_Unassigned(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Owner(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Owner_Unassigned(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_StrategicTheme(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_StrategicTheme_Unassigned(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Category(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_TaggedWith(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_ShowBacklogItem(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_EffectiveAssetState(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_TrackedOnly(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme(filterMeta)
				});
		}

		/// <summary>
		/// Five children, each of which also appears in EpicBreakdownListNew/Filters. A change to
		/// any of these shared factories therefore affects both composites.
		/// </summary>
		[ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Subquery/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Subquery_Filters(
			ElviRa.Web.Filters.IFilterMeta filterMeta) {

			return new ElviRa.Web.Filters.Applicators.MultiApplicator("Planning/WorkitemPlanning/EpicBreakdownListNew/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Planning_WorkitemPlanning_EpicBreakdownList_AssetState(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_ShowClosed(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_ShowBacklogItem(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme(filterMeta),
					Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_BacklogTeam(filterMeta)
				});
		}

		/// <summary>
		/// Leaf that resolves the context asset from filterMeta and applies it through the
		/// Workitem.Epics include modifier. The composite below wraps it as its only child.
		/// </summary>
		[ApplicatorName("EpicDashboard/EpicDashboardEpicHierarchyList/Filter/Epic")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicDashboard_EpicDashboardEpicHierarchyList_Filter_Epic(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Default.Context.Asset(filterMeta),
				ModifierManager.Common.Workitem.Epics.Include()
			);
		}

		/// <summary>
		/// Single-child MultiApplicator. It gives the hierarchy list a Filters path shaped like the
		/// other composites, while the child keeps its own ApplicatorName.
		/// </summary>
		[ApplicatorName("EpicDashboard/EpicDashboardEpicHierarchyList/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicDashboard_EpicDashboardEpicHierarchyList_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicDashboard/EpicDashboardEpicHierarchyList/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					EpicDashboard_EpicDashboardEpicHierarchyList_Filter_Epic(filterMeta)
				});
		}

		/// <summary>
		/// Uses the same context-asset resolver as the epic hierarchy leaf but pairs it with
		/// Common.Context.Epic() instead of Workitem.Epics.Include(). The two dashboard lists
		/// differ only in that modifier.
		/// </summary>
		[ApplicatorName("EpicDashboard/EpicDashboardScopeHierarchyList/Epic")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicDashboard_EpicDashboardScopeHierarchyList_Epic(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Default.Context.Asset(filterMeta),
				ModifierManager.Common.Context.Epic()
			);
		}

		/// <summary>
		/// Wraps the single scope-hierarchy Epic leaf above, with the same one-child shape as the
		/// epic hierarchy Filters composite.
		/// </summary>
		[ApplicatorName("EpicDashboard/EpicDashboardScopeHierarchyList/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicDashboard_EpicDashboardScopeHierarchyList_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicDashboard/EpicDashboardScopeHierarchyList/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					EpicDashboard_EpicDashboardScopeHierarchyList_Epic(filterMeta)
				});
		}

		/// <summary>
		/// Wraps only the EpicSuper scope leaf declared just below. Calling it before its
		/// declaration is fine, because static methods are class members rather than locals.
		/// </summary>
		[ApplicatorName("DropDowns/EpicSuper/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_EpicSuper_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("DropDowns/EpicSuper/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					DropDowns_EpicSuper_Scope(filterMeta)
				});
		}

		/// <summary>
		/// Resolves the drop-down's scope from filterMeta and applies it through
		/// Workitem.Scope.Include().
		/// </summary>
		[ApplicatorName("DropDowns/EpicSuper/Scope")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_EpicSuper_Scope(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.DropDowns.EpicSuper.Scope(filterMeta),
				ModifierManager.Common.Workitem.Scope.Include()
			);
		}

		/// <summary>
		/// Same shape as DropDowns/EpicSuper/Filters, with the StorySuper scope factory as its
		/// single child.
		/// </summary>
		[ApplicatorName("DropDowns/StorySuper/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_StorySuper_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("DropDowns/StorySuper/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					DropDowns_StorySuper_Scope(filterMeta)
				});
		}

		/// <summary>
		/// Three children from named factories, in fixed order: iteration, theme, asset type. The
		/// template variant below fills the same three roles with inline applicators.
		/// </summary>
		[ApplicatorName("DropDowns/TestParent/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_TestParent_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("DropDowns/TestParent/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					DropDowns_TestParent_Iteration(filterMeta),
					DropDowns_TestParent_Theme(filterMeta),
					DropDowns_TestParent_AssetType(filterMeta)
				});
		}

		/// <summary>
		/// Builds its three DefaultApplicators inline instead of calling named factories. The
		/// iteration resolver goes with Workitem.Timebox.Include, theme with
		/// Workitem.Parent.Include, and asset type with BaseAsset.AssetType.Include. Because they
		/// are inline, these children have no factory method or ApplicatorName of their own.
		/// </summary>
		[ApplicatorName("DropDowns/TestTemplateParent/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_TestTemplateParent_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("DropDowns/TestTemplateParent/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					new ElviRa.Web.Filters.Applicators.DefaultApplicator(
						ResolverManager.DropDowns.TestTemplateParent.Iteration(filterMeta),
						ModifierManager.Common.Workitem.Timebox.Include()
					),
					new ElviRa.Web.Filters.Applicators.DefaultApplicator(
						ResolverManager.DropDowns.TestTemplateParent.Theme(filterMeta),
						ModifierManager.Common.Workitem.Parent.Include()
					),
					new ElviRa.Web.Filters.Applicators.DefaultApplicator(
						ResolverManager.DropDowns.TestTemplateParent.AssetType(filterMeta),
						ModifierManager.Common.BaseAsset.AssetType.Include()
					)
				});
		}
		/// <summary>
		/// Task counterpart of DropDowns/TestParent/Filters, with the same iteration, theme and
		/// asset-type order from named factories.
		/// </summary>
		[ApplicatorName("DropDowns/TaskParent/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_TaskParent_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("DropDowns/TaskParent/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					DropDowns_TaskParent_Iteration(filterMeta),
					DropDowns_TaskParent_Theme(filterMeta),
					DropDowns_TaskParent_AssetType(filterMeta)
				});
		}

		/// <summary>
		/// Inline like TestTemplateParent, but the first resolver is TaskTemplateParent.Timebox
		/// rather than an Iteration method. It still uses Workitem.Timebox.Include, so both
		/// template composites apply the same modifier to their first child.
		/// </summary>
		[ApplicatorName("DropDowns/TaskTemplateParent/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator DropDowns_TaskTemplateParent_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("DropDowns/TaskTemplateParent/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					new ElviRa.Web.Filters.Applicators.DefaultApplicator(
						ResolverManager.DropDowns.TaskTemplateParent.Timebox(filterMeta),
						ModifierManager.Common.Workitem.Timebox.Include()
					),
					new ElviRa.Web.Filters.Applicators.DefaultApplicator(
						ResolverManager.DropDowns.TaskTemplateParent.Theme(filterMeta),
						ModifierManager.Common.Workitem.Parent.Include()
					),
					new ElviRa.Web.Filters.Applicators.DefaultApplicator(
						ResolverManager.DropDowns.TaskTemplateParent.AssetType(filterMeta),
						ModifierManager.Common.BaseAsset.AssetType.Include()
					)
				});
		}

		/// <summary>
		/// Assign/Defaults composites in this file combine NotClosed with an
		/// ...Exclude_AssetContext applicator, while the matching Defaults composites combine
		/// NotDead with the ...Include_AssetContext counterpart. For example, Issues/Assign uses
		/// NotClosed plus PrimaryWorkitems_Exclude, and Issues/Defaults uses NotDead plus
		/// PrimaryWorkitems_Include.
		/// </summary>
		[ApplicatorName("StoryMVR/Issues/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryMVR_Issues_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("StoryMVR/Issues/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_Issue_PrimaryWorkitems_Exclude_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Counterpart of the Issues assign defaults: NotDead instead of NotClosed, and the Include
		/// form of the PrimaryWorkitems context applicator instead of the Exclude form.
		/// </summary>
		[ApplicatorName("StoryMVR/Issues/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryMVR_Issues_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("StoryMVR/Issues/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					Common_Issue_PrimaryWorkitems_Include_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Same NotClosed-plus-Exclude pattern as Issues/Assign, but over the
		/// BlockedPrimaryWorkitems relation.
		/// </summary>
		[ApplicatorName("StoryMVR/BlockingIssues/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryMVR_BlockingIssues_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("StoryMVR/BlockingIssues/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_Issue_BlockedPrimaryWorkitems_Exclude_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Counterpart of the BlockingIssues assign defaults, using NotDead and the
		/// BlockedPrimaryWorkitems Include applicator.
		/// </summary>
		[ApplicatorName("StoryMVR/BlockingIssues/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryMVR_BlockingIssues_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("StoryMVR/BlockingIssues/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					Common_Issue_BlockedPrimaryWorkitems_Include_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// The only assign composite here that stacks both NotClosed and NotDead, listed after the
		/// AffectedPrimaryWorkitems exclude. The trailing comma after the last element is legal in
		/// a C# array initializer.
		/// </summary>
		[ApplicatorName("StoryMVR/AffectedByDefects/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryMVR_AffectedByDefects_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("StoryMVR/AffectedByDefects/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_Defect_AffectedPrimaryWorkitems_Exclude_AssetContext(filterMeta),
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_BaseAsset_AssetState_NotDead(filterMeta),
				});
		}

		/// <summary>
		/// Filter set for the AffectedByDefects assign view, kept separate from its Defaults
		/// composite. It holds three children: scope, theme and IncludeClosed.
		/// </summary>
		[ApplicatorName("StoryMVR/AffectedByDefects/Assign/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryMVR_AffectedByDefects_Assign_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("StoryMVR/AffectedByDefects/Assign/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					StoryMVR_AffectedByDefects_Assign_Scope(filterMeta),
					StoryMVR_AffectedByDefects_Assign_Theme(filterMeta),
					StoryMVR_AffectedByDefects_Assign_IncludeClosed(filterMeta)
				});
		}

		/// <summary>
		/// The four EpicMVR assign defaults (stories, defects, spurred requests and test sets)
		/// share one shape: a private exclude helper over the context asset, then NotClosed.
		/// </summary>
		[ApplicatorName("EpicMVR/Stories/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicMVR_Stories_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicMVR/Stories/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[]{
					Stories_Super_Exclude_AssetContext(filterMeta),
					Common_BaseAsset_AssetState_NotClosed(filterMeta)
				});

		}

		/// <summary>
		/// Same shape as the stories variant, using the defect super-exclude helper.
		/// </summary>
		[ApplicatorName("EpicMVR/Defects/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicMVR_Defects_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicMVR/Defects/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[]{
					Defects_Super_Exclude_AssetContext(filterMeta),
					Common_BaseAsset_AssetState_NotClosed(filterMeta)
				});

		}

		/// <summary>
		/// Same shape, using the SpurredBy exclude helper instead of a SuperMeAndUp one.
		/// </summary>
		[ApplicatorName("EpicMVR/SpurredRequests/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicMVR_SpurredRequests_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicMVR/SpurredRequests/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[]{
					SpurredRequests_Exclude_AssetContext(filterMeta),
					Common_BaseAsset_AssetState_NotClosed(filterMeta)
				});

		}

		/// <summary>
		/// Same shape, using the test-set super-exclude helper.
		/// </summary>
		[ApplicatorName("EpicMVR/TestSets/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicMVR_TestSets_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicMVR/TestSets/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[]{
					TestSets_Super_Exclude_AssetContext(filterMeta),
					Common_BaseAsset_AssetState_NotClosed(filterMeta)
				});

		}


		/// <summary>
		/// Each of these four private helpers resolves the context asset from filterMeta and pairs
		/// it with an Exclude modifier: SuperMeAndUp for stories, defects and test sets, and
		/// SpurredBy for requests. They have no ApplicatorName; the EpicMVR assign defaults above
		/// use them.
		/// </summary>
		private static ElviRa.Web.Filters.IFilterApplicator Stories_Super_Exclude_AssetContext(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Default.Context.Asset(filterMeta),
				ModifierManager.Common.Story.SuperMeAndUp.Exclude()
			);
		}

		/// <summary>
		/// Defect version of the helper above, using Common.Defect.SuperMeAndUp.Exclude().
		/// </summary>
		private static ElviRa.Web.Filters.IFilterApplicator Defects_Super_Exclude_AssetContext(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Default.Context.Asset(filterMeta),
				ModifierManager.Common.Defect.SuperMeAndUp.Exclude()
			);
		}

		/// <summary>
		/// Test-set version, using Common.TestSet.SuperMeAndUp.Exclude().
		/// </summary>
		private static ElviRa.Web.Filters.IFilterApplicator TestSets_Super_Exclude_AssetContext(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Default.Context.Asset(filterMeta),
				ModifierManager.Common.TestSet.SuperMeAndUp.Exclude()
			);
		}

		/// <summary>
		/// Request version, which uses the SpurredBy relation rather than SuperMeAndUp.
		/// </summary>
		private static ElviRa.Web.Filters.IFilterApplicator SpurredRequests_Exclude_AssetContext(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(
				ResolverManager.Default.Context.Asset(filterMeta),
				ModifierManager.Common.Request.SpurredBy.Exclude()
			);
		}


		/// <summary>
		/// Epic-level blocking issues follow the same assign pattern as the story ones, but over
		/// BlockedEpics: NotClosed, then the BlockedEpics Exclude applicator.
		/// </summary>
		[ApplicatorName("EpicMVR/BlockingIssues/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicMVR_BlockingIssues_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicMVR/BlockingIssues/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[]{
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_Issue_BlockedEpics_Exclude_AssetContext(filterMeta)
				});

		}

		/// <summary>
		/// Counterpart of the EpicMVR BlockingIssues assign defaults, using NotDead and the
		/// BlockedEpics Include applicator.
		/// </summary>
		[ApplicatorName("EpicMVR/BlockingIssues/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator EpicMVR_BlockingIssues_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("EpicMVR/BlockingIssues/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[]{
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					Common_Issue_BlockedEpics_Include_AssetContext(filterMeta)
				});

		}

		/// <summary>
		/// Requests to assign to a primary workitem: NotClosed plus the Request PrimaryWorkitems
		/// Exclude applicator over the context asset.
		/// </summary>
		[ApplicatorName("MVR/PrimaryWorkitem/Requests/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_PrimaryWorkitem_Requests_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/PrimaryWorkitem/Requests/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_Request_PrimaryWorkitems_Exclude_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Requests to assign to an epic. The exclude applicator here is
		/// Common_Epic_Requests_Exclude_AssetContext, named from the epic side of the relation.
		/// </summary>
		[ApplicatorName("MVR/Epic/Requests/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_Epic_Requests_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/Epic/Requests/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_Epic_Requests_Exclude_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Counterpart of the primary-workitem request assign defaults, using NotDead and the
		/// Include applicator.
		/// </summary>
		[ApplicatorName("MVR/PrimaryWorkitem/Requests/Default")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_PrimaryWorkitem_Requests_Default(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/PrimaryWorkitem/Requests/Default",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					Common_Request_PrimaryWorkitems_Include_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Epic request defaults use Common_Request_Epics_Include_AssetContext, named from the
		/// request side, while the assign variant uses the Epic_Requests exclude.
		/// </summary>
		[ApplicatorName("MVR/Epic/Requests/Default")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_Epic_Requests_Default(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/Epic/Requests/Default",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					Common_Request_Epics_Include_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Epics to assign to a request: NotClosed plus Common_Request_Epics_Exclude_AssetContext.
		/// </summary>
		[ApplicatorName("MVR/Request/Epics/Assign/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_Request_Epics_Assign_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/Request/Epics/Assign/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotClosed(filterMeta),
					Common_Request_Epics_Exclude_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// Single child: the IncludeClosed applicator for the request-epic assign view. As with
		/// AffectedByDefects, this filter set is kept apart from the Defaults composite.
		/// </summary>
		[ApplicatorName("MVR/Request/Epics/Assign/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_Request_Epics_Assign_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/Request/Epics/Assign/Filters",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					MVRs_RequestMVR_RequestEpics_Assign_IncludeClosed(filterMeta)
				});
		}
		/// <summary>
		/// Request-epic defaults: NotDead plus Common_Epic_Requests_Include_AssetContext, the
		/// epic-side Include applicator.
		/// </summary>
		[ApplicatorName("MVR/Request/Epics/Default")]
		internal static ElviRa.Web.Filters.IFilterApplicator MVR_Request_Epics_Default(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MVR/Epic/Requests/Default",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					Common_Epic_Requests_Include_AssetContext(filterMeta)
				});
		}

		/// <summary>
		/// The five IterationMVR Defaults composites differ only in their first child, the
		/// AssetType applicator for their workitem type. The other three children (NotDead,
		/// IterationMVR_Workitem_Context and Common_Workitem_Scope_NotDead) are the same and in the
		/// same order in each.
		/// </summary>
		[ApplicatorName("IterationMVR/Stories/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator IterationMVR_Stories_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("IterationMVR/Stories/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					IterationMVR_Stories_AssetType(filterMeta),
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					IterationMVR_Workitem_Context(filterMeta),
					Common_Workitem_Scope_NotDead(filterMeta)
				});
		}

		/// <summary>
		/// Defect variant; only the first, asset-type child differs from the stories composite.
		/// </summary>
		[ApplicatorName("IterationMVR/Defects/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator IterationMVR_Defects_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("IterationMVR/Defects/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					IterationMVR_Defects_AssetType(filterMeta),
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					IterationMVR_Workitem_Context(filterMeta),
					Common_Workitem_Scope_NotDead(filterMeta)
				});
		}

		/// <summary>
		/// Test-set variant; only the asset-type child differs.
		/// </summary>
		[ApplicatorName("IterationMVR/TestSets/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator IterationMVR_TestSets_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("IterationMVR/TestSets/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					IterationMVR_TestSets_AssetType(filterMeta),
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					IterationMVR_Workitem_Context(filterMeta),
					Common_Workitem_Scope_NotDead(filterMeta)
				});
		}

		/// <summary>
		/// Task variant; only the asset-type child differs.
		/// </summary>
		[ApplicatorName("IterationMVR/Tasks/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator IterationMVR_Tasks_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("IterationMVR/Tasks/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					IterationMVR_Tasks_AssetType(filterMeta),
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					IterationMVR_Workitem_Context(filterMeta),
					Common_Workitem_Scope_NotDead(filterMeta)
				});
		}

		/// <summary>
		/// Test variant; only the asset-type child differs.
		/// </summary>
		[ApplicatorName("IterationMVR/Tests/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator IterationMVR_Tests_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("IterationMVR/Tests/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					IterationMVR_Tests_AssetType(filterMeta),
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					IterationMVR_Workitem_Context(filterMeta),
					Common_Workitem_Scope_NotDead(filterMeta)
				});
		}

		/// <summary>
		/// Team view defaults: NotDead plus the team context applicator. Unlike the IterationMVR
		/// composites, it adds no asset-type or scope applicator.
		/// </summary>
		[ApplicatorName("TeamMVR/Workitems/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator TeamMVR_Workitems_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta) {
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("TeamMVR/Workitems/Defaults",
				new ElviRa.Web.Filters.IFilterApplicator[] {
					Common_BaseAsset_AssetState_NotDead(filterMeta),
					TeamMVR_Workitems_Context(filterMeta)
				});
		}
	}
}
