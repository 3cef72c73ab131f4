/*
 * Maps named filter settings to filter applicators. Each static factory takes the filter's
 * IFilterMeta, asks ResolverManager for a resolver built from that meta, and picks a modifier from
 * ModifierManager. It then pairs the two in a newly constructed applicator, so every call returns
 * a new object. Most entries build a DefaultApplicator, while the two Theme entries build a
 * SwitchApplicator that also carries a token and a second modifier. In every entry the
 * ApplicatorName path equals the method name with underscores turned into slashes, and the
 * factories read only the static managers, so no call depends on another having run first.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
	internal static partial class ApplicatorManager {
		/// <summary>
		/// The BuildProject/BuildRuns entries resolve the context asset through Context.Asset. Here
		/// the modifier chain continues past Exclude and ends in AssetContext(), so Exclude is an
		/// intermediate step of the chain and not the call that builds the modifier. Keep that in
		/// mind when comparing with the shorter BuildRun entries below.
		/// </summary>
		[ApplicatorName("Common/BuildRun/BuildProject/BuildRuns/CompletesPrimaryWorkitems/Exclude/AssetContext")]
		internal static IFilterApplicator Common_BuildRun_BuildProject_BuildRuns_CompletesPrimaryWorkitems_Exclude_AssetContext(IFilterMeta filterMeta) {
			// filterMeta reaches only the resolver factory. The modifier factory is called with no
			// arguments, and that holds for every entry here except the few whose modifier call
			// explicitly takes filterMeta.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.BuildProject.BuildRuns.CompletesPrimaryWorkitems.Exclude.AssetContext());
		}
		[ApplicatorName("Common/BuildRun/BuildProject/BuildRuns/FoundDefects/Exclude/AssetContext")]
		internal static IFilterApplicator Common_BuildRun_BuildProject_BuildRuns_FoundDefects_Exclude_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.BuildProject.BuildRuns.FoundDefects.Exclude.AssetContext());
		}
		/// <summary>
		/// For the direct BuildRun entries the "/AssetContext" suffix has no matching call:
		/// Include() and Exclude() are invoked directly on FoundDefects and
		/// CompletesPrimaryWorkitems. Each Include/Exclude pair uses the same Context.Asset
		/// resolver, so the two entries differ only in the modifier chosen.
		/// </summary>
		[ApplicatorName("Common/BuildRun/FoundDefects/Include/AssetContext")]
		internal static IFilterApplicator Common_BuildRun_FoundDefects_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.FoundDefects.Include());
		}
		[ApplicatorName("Common/BuildRun/FoundDefects/Exclude/AssetContext")]
		internal static IFilterApplicator Common_BuildRun_FoundDefects_Exclude_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.FoundDefects.Exclude());
		}
		[ApplicatorName("Common/BuildRun/CompletesPrimaryWorkitems/Include/AssetContext")]
		internal static IFilterApplicator Common_BuildRun_CompletesPrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.CompletesPrimaryWorkitems.Include());
		}
		[ApplicatorName("Common/BuildRun/CompletesPrimaryWorkitems/Exclude/AssetContext")]
		internal static IFilterApplicator Common_BuildRun_CompletesPrimaryWorkitems_Exclude_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.CompletesPrimaryWorkitems.Exclude());
		}
		/// <summary>
		/// The PrimaryWorkitem entries follow the same Include/Exclude pairing against the context
		/// asset. ChangeSets/BuildRuns is the one branch here that has an Include entry without an
		/// Exclude partner.
		/// </summary>
		[ApplicatorName("Common/PrimaryWorkitem/AffectedByDefects/Include/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_AffectedByDefects_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.AffectedByDefects.Include());
		}
		[ApplicatorName("Common/PrimaryWorkitem/AffectedByDefects/Exclude/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_AffectedByDefects_Exclude_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.AffectedByDefects.Exclude());
		}
		[ApplicatorName("Common/PrimaryWorkitem/ChangeSets/Include/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_ChangeSets_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.ChangeSets.Include());
		}
		[ApplicatorName("Common/PrimaryWorkitem/ChangeSets/Exclude/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_ChangeSets_Exclude_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.ChangeSets.Exclude());
		}
		[ApplicatorName("Common/PrimaryWorkitem/ChangeSets/BuildRuns/Include/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_ChangeSets_BuildRuns_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.ChangeSets.BuildRuns.Include());
		}
		[ApplicatorName("Common/PrimaryWorkitem/CompletedInBuildRuns/Include/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_CompletedInBuildRuns_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.CompletedInBuildRuns.Include());
		}
		[ApplicatorName("Common/PrimaryWorkitem/CompletedInBuildRuns/Exclude/AssetContext")]
		internal static IFilterApplicator Common_PrimaryWorkitem_CompletedInBuildRuns_Exclude_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.CompletedInBuildRuns.Exclude());
		}
		/// <summary>
		/// Environment/Key is a single Include entry, again resolved from the context asset.
		/// </summary>
		[ApplicatorName("Common/Environment/Key/Include/AssetContext")]
		internal static IFilterApplicator Common_Environment_Key_Include_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Environment.Key.Include());
		}
		/// <summary>
		/// The resolver switches from Context.Asset to Context.Scope, and the modifier comes from
		/// the PlanningLevel.Scopes branch. The name carries no Include/Exclude segment even though
		/// Include() is the call made.
		/// </summary>
		[ApplicatorName("Common/PlanningLevel/ScopeContext")]
		internal static IFilterApplicator Common_PlanningLevel_ScopeContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.PlanningLevel.Scopes.Include());
		}
		/// <summary>
		/// Each of the three AssetListContext entries pairs a list-context resolver with an
		/// ID.Include modifier. Default/Context uses the generic Context resolver with
		/// BaseAsset.ID. MessageReceipt and Publication each use their own resolver branch and
		/// their own ID modifier.
		/// </summary>
		[ApplicatorName("Default/Context/AssetListContext")]
		internal static IFilterApplicator Default_Context_AssetListContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.AssetListContext(filterMeta), ModifierManager.Common.BaseAsset.ID.Include());
		}
		[ApplicatorName("Default/MessageReceipt/AssetListContext")]
		internal static IFilterApplicator Default_MessageReceipt_AssetListContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.MessageReceipt.AssetListContext(filterMeta), ModifierManager.Common.MessageReceipt.ID.Include());
		}
		[ApplicatorName("Default/Publication/AssetListContext")]
		internal static IFilterApplicator Default_Publication_AssetListContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Publication.AssetListContext(filterMeta), ModifierManager.Common.Publication.ID.Include());
		}
		/// <summary>
		/// IncludeClosed is one of the modifier calls that also receives filterMeta, alongside
		/// AssetState.CheckClosed, BaseClosedOwnerFilter and CheckClosedOwnerFilter. Its resolver
		/// comes from the System branch rather than Default.
		/// </summary>
		[ApplicatorName("System/ContextTree/CheckClosed")]
		internal static IFilterApplicator System_ContextTree_CheckClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.System.ContextTree.CheckClosed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
		}
		/// <summary>
		/// Six entries use this same pair of AssetState.Closed resolver and
		/// BaseAsset.AssetState.Exclude modifier. They are this one, TaskTestList Owner AssetState,
		/// ZoomInGoalScopeList NotClosed, and the Summary Workitems SubQuery/Closed, Closed and
		/// Theme/AssetState entries. Changing either factory changes all six.
		/// </summary>
		[ApplicatorName("Details/Default/ClosedAssetState")]
		internal static IFilterApplicator Details_Default_ClosedAssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// The Iteration resolver is paired with Workitem.Timebox.Include. This is the only entry
		/// here that uses Default.Iteration.
		/// </summary>
		[ApplicatorName("Details/Context/Iteration")]
		internal static IFilterApplicator Details_Context_Iteration(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
		}
		/// <summary>
		/// The TaskTestList Default entries resolve asset types through the MultiValue TaskTest
		/// resolver. They also resolve the context asset and apply it through
		/// Workitem.Parent.Include.
		/// </summary>
		[ApplicatorName("Details/TaskTestList/Default/AssetType")]
		internal static IFilterApplicator Details_TaskTestList_Default_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
		}
		[ApplicatorName("Details/TaskTestList/Default/AssetContext")]
		internal static IFilterApplicator Details_TaskTestList_Default_AssetContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
		}
		[ApplicatorName("Details/TaskTestList/Filter/Owner/AssetState")]
		internal static IFilterApplicator Details_TaskTestList_Filter_Owner_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// The Owner/Scope entry reads the scope in context and applies it with
		/// Member.WorksOn.Include. MyHome Summary Owner/Scope uses the same resolver but
		/// Member.Scopes.Include instead.
		/// </summary>
		[ApplicatorName("Details/TaskTestList/Filter/Owner/Scope")]
		internal static IFilterApplicator Details_TaskTestList_Filter_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.WorksOn.Include());
		}
		/// <summary>
		/// The resolver comes from the Details.TaskTestList.Filter branch, and the modifier
		/// AssetState.CheckClosed also receives filterMeta. ZoomInGoalScopeList/Filter/Inactive
		/// below has the same shape with its own resolver branch.
		/// </summary>
		[ApplicatorName("Details/TaskTestList/Filter/Closed")]
		internal static IFilterApplicator Details_TaskTestList_Filter_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Details.TaskTestList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// The AssetType filter resolves through the TaskTestList Filter branch and uses the
		/// AssetType.Clear.Include modifier. This differs from the AssetType.Include used by the
		/// Default/AssetType entry above.
		/// </summary>
		[ApplicatorName("Details/TaskTestList/Filter/AssetType")]
		internal static IFilterApplicator Details_TaskTestList_Filter_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Details.TaskTestList.Filter.AssetType(filterMeta), ModifierManager.Common.Workitem.AssetType.Clear.Include());
		}
		/// <summary>
		/// Four entries are identical apart from their names: this one, RetroPlannerStoryList,
		/// RetroPlannerIssueList and ZoomInGoalScopeList. Each pairs the Context.Asset resolver
		/// with the Context.ContextOid modifier.
		/// </summary>
		[ApplicatorName("Details/TaskTestList/Context/Asset")]
		internal static IFilterApplicator Details_TaskTestList_Context_Asset(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
		}
		[ApplicatorName("Details/RetroPlannerStoryList/Context/Asset")]
		internal static IFilterApplicator Details_RetroPlannerStoryList_Context_Asset(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
		}
		[ApplicatorName("Details/RetroPlannerIssueList/Context/Asset")]
		internal static IFilterApplicator Details_RetroPlannerIssueList_Context_Asset(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
		}
		[ApplicatorName("Details/ZoomInGoalScopeList/Context/Asset")]
		internal static IFilterApplicator Details_ZoomInGoalScopeList_Context_Asset(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
		}
		/// <summary>
		/// Goal keeps the Context.Asset resolver but applies it with the Context.Goal modifier
		/// instead of ContextOid.
		/// </summary>
		[ApplicatorName("Details/ZoomInGoalScopeList/Goal")]
		internal static IFilterApplicator Details_ZoomInGoalScopeList_Goal(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.Goal());
		}
		[ApplicatorName("Details/ZoomInGoalScopeList/Default/NotClosed")]
		internal static IFilterApplicator Details_ZoomInGoalScopeList_Default_NotClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		[ApplicatorName("Details/ZoomInGoalScopeList/Filter/Inactive")]
		internal static IFilterApplicator Details_ZoomInGoalScopeList_Filter_Inactive(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Details.ZoomInGoalScopeList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// This uses Default.Me as the resolver. The later OuterMember entries keep the same
		/// modifiers but swap the resolver for MyHome.Summary.Owner.New.Member.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Owner/Member")]
		internal static IFilterApplicator MyHome_Summary_Summary_Owner_Member(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Me(filterMeta), ModifierManager.MyHome.Summary.Owner.Member());
		}
		/// <summary>
		/// The scope in context is applied through Member.Scopes.Include.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Owner/Scope")]
		internal static IFilterApplicator MyHome_Summary_Summary_Owner_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
		}
		[ApplicatorName("MyHome/Summary/Summary/Workitems/SubQuery/Closed")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_SubQuery_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// This entry and Workitems/Filter/CheckClosed further down are identical apart from their
		/// names. Both use the New.CheckClosed resolver with BaseAsset.IncludeClosed(filterMeta).
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/SubQuery/Filter/CheckClosed")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_SubQuery_Filter_CheckClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Workitems.New.CheckClosed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
		}
		/// <summary>
		/// Workitem types come from the MultiValue PrimaryWorkitemTypes resolver and pass through a
		/// Summary-specific AssetType modifier.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/AssetType")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_AssetType(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemTypes(filterMeta), ModifierManager.MyHome.Summary.Workitems.AssetType());
		}
		/// <summary>
		/// The Active timebox-state resolver is shared with MyHome/Tasks/TimeboxActive. The two
		/// entries differ only in the modifier that receives the value.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/TimeboxState")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_TimeboxState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.TimeboxState.Active(filterMeta), ModifierManager.MyHome.Summary.Workitems.TimeboxState());
		}
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Closed")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// The SwitchApplicator gets its own path string, which equals the ApplicatorName value,
		/// then the Theme resolver and Theme.Include. After those it gets Oid.Null.Token next to
		/// Theme.NotExists, and a final null. How it chooses between the two modifiers is decided
		/// inside SwitchApplicator.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/Theme")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_Theme(IFilterMeta filterMeta) {
			return new SwitchApplicator("MyHome/Summary/Summary/Workitems/Filter/Theme", ResolverManager.MyHome.Summary.Workitems.New.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/Theme/AssetState")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_Theme_AssetState(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
		}
		/// <summary>
		/// This one keeps the Context.Scope resolver but uses the Summary-specific Theme_Scope
		/// modifier.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/Theme/Scope")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_Theme_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.MyHome.Summary.Workitems.Theme_Scope());
		}
		/// <summary>
		/// Status and Scope both resolve through the Summary Workitems New branch and use matching
		/// Summary Workitems modifiers.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/Status")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Workitems.New.Status(filterMeta), ModifierManager.MyHome.Summary.Workitems.Status());
		}
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/Scope")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Workitems.New.Scope(filterMeta), ModifierManager.MyHome.Summary.Workitems.Scope());
		}
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/CheckClosed")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_CheckClosed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Workitems.New.CheckClosed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
		}
		/// <summary>
		/// The resolver here is Default.True, and the modifier BaseClosedOwnerFilter also receives
		/// filterMeta directly. Of the two arguments, only the modifier call varies with the filter
		/// beyond what that resolver supplies.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/BaseClosedOwnerFilter")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_BaseClosedOwnerFilter(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.MyHome.Summary.Workitems.BaseClosedOwnerFilter(filterMeta));
		}
		/// <summary>
		/// This shares the New.CheckClosed resolver with the CheckClosed entry above. It swaps
		/// IncludeClosed for CheckClosedOwnerFilter, which also takes filterMeta.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/CheckClosedOwnerFilter")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_CheckClosedOwnerFilter(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Workitems.New.CheckClosed(filterMeta), ModifierManager.MyHome.Summary.Workitems.CheckClosedOwnerFilter(filterMeta));
		}
		/// <summary>
		/// The owner member is resolved through Owner.New.Member and applied with the
		/// OwnersFilterContext modifier.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/OwnersFilterContext")]
		internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_OwnersFilterContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.MyHome.Summary.Workitems.OwnersFilterContext());
		}
		/// <summary>
		/// The Iteration entries pair the scope in context with Iteration.Scope. The member entries
		/// then pair Iteration.Member with either Default.Me or, for OuterMember, Owner.New.Member.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Iteration/Scope")]
		internal static IFilterApplicator MyHome_Summary_Summary_Iteration_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.MyHome.Summary.Iteration.Scope());
		}
		[ApplicatorName("MyHome/Summary/Summary/Iteration/Member")]
		internal static IFilterApplicator MyHome_Summary_Summary_Iteration_Member(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Me(filterMeta), ModifierManager.MyHome.Summary.Iteration.Member());
		}
		[ApplicatorName("MyHome/Summary/Summary/Iteration/OuterMember")]
		internal static IFilterApplicator MyHome_Summary_Summary_Iteration_OuterMember(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.MyHome.Summary.Iteration.Member());
		}
		/// <summary>
		/// The Member entries mirror the Iteration member pair. Both use Summary.Member as the
		/// modifier, and only the resolver differs between Me and the outer owner member.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/Member/Member")]
		internal static IFilterApplicator MyHome_Summary_Summary_Member_Member(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Me(filterMeta), ModifierManager.MyHome.Summary.Member());
		}
		[ApplicatorName("MyHome/Summary/Summary/Member/OuterMember")]
		internal static IFilterApplicator MyHome_Summary_Summary_Member_OuterMember(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.MyHome.Summary.Member());
		}
		/// <summary>
		/// MemberSummary/Filter/Scope takes both its resolver and its modifier from matching
		/// MemberSummary.Filter branches.
		/// </summary>
		[ApplicatorName("MyHome/Summary/Summary/MemberSummary/Filter/Scope")]
		internal static IFilterApplicator MyHome_Summary_Summary_MemberSummary_Filter_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Summary.MemberSummary.Filter.Scope(filterMeta), ModifierManager.MyHome.Summary.MemberSummary.Filter.Scope());
		}
		/// <summary>
		/// Tasks/Theme has the same shape as the Summary Theme switch, with the same modifiers,
		/// token and trailing null. It differs only in the resolver, MyHome.Tasks.Theme, and in the
		/// path string it passes.
		/// </summary>
		[ApplicatorName("MyHome/Tasks/Theme")]
		internal static IFilterApplicator MyHome_Tasks_Theme(IFilterMeta filterMeta) {
			return new SwitchApplicator("MyHome/Tasks/Theme", ResolverManager.MyHome.Tasks.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// The Tasks status value is applied to the parent's status through
		/// TaskTest.Parent.Status.Include.
		/// </summary>
		[ApplicatorName("MyHome/Tasks/Status")]
		internal static IFilterApplicator MyHome_Tasks_Status(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Tasks.Status(filterMeta), ModifierManager.Common.TaskTest.Parent.Status.Include());
		}
		/// <summary>
		/// Tasks/Closed has its own resolver but reuses BaseAsset.IncludeClosed(filterMeta), the
		/// same modifier the CheckClosed entries use.
		/// </summary>
		[ApplicatorName("MyHome/Tasks/Closed")]
		internal static IFilterApplicator MyHome_Tasks_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Tasks.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
		}
		/// <summary>
		/// The scope in context is applied directly to Workitem.Scope here. The Themes list below
		/// uses Scope.ChildrenMeAndDown instead.
		/// </summary>
		[ApplicatorName("MyHome/Tasks/ScopeContext")]
		internal static IFilterApplicator MyHome_Tasks_ScopeContext(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
		}
		/// <summary>
		/// The same Active resolver as Summary TimeboxState is applied here through
		/// Workitem.Timebox.State.Code.Include.
		/// </summary>
		[ApplicatorName("MyHome/Tasks/TimeboxActive")]
		internal static IFilterApplicator MyHome_Tasks_TimeboxActive(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.TimeboxState.Active(filterMeta), ModifierManager.Common.Workitem.Timebox.State.Code.Include());
		}
		/// <summary>
		/// The Themes list filters by the scope in context through Scope.ChildrenMeAndDown.Include.
		/// </summary>
		[ApplicatorName("MyHome/Themes/ThemesList/Scope")]
		internal static IFilterApplicator MyHome_Themes_ThemesList_Scope(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
		}
		/// <summary>
		/// Themes/ThemesList/Closed uses its own resolver with the shared IncludeClosed(filterMeta)
		/// modifier.
		/// </summary>
		[ApplicatorName("MyHome/Themes/ThemesList/Closed")]
		internal static IFilterApplicator MyHome_Themes_ThemesList_Closed(IFilterMeta filterMeta) {
			return new DefaultApplicator(ResolverManager.MyHome.Themes.ThemesList.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
		}
	}
}
