/*
 * Builds filter applicators for planning-room boards, roadmapping, member settings, issue and
 * request lists, and dependency selectors. Each one pairs a ResolverManager resolver with a
 * ModifierManager modifier. Most methods wrap one pair in a DefaultApplicator. The dependency
 * Theme methods use a SwitchApplicator that also carries Oid.Null.Token and a NotExists modifier,
 * and a few methods bundle other factories into a MultiApplicator. Each call builds new objects
 * from the given filterMeta and no fields are declared here, so calls need no particular order;
 * four methods carry no ApplicatorName tag, two of them private helpers used only by the Filters
 * composites.
 */
using System.Collections.Generic;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Util.Filters.Modifiers;

//Filter Applicator Class

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager
    {
        #region planning

        #region EpicBoard

        /// <summary>
        /// Untagged building block that pairs the epic-board scope resolver with the list modifier
        /// that includes scopes selected in schemes; the active-in-scope composite below calls it.
        /// </summary>
        internal static IFilterApplicator PlanningRoom_EpicBoard_SelectedInSchemes_Scopes_Include_ScopeContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.EpicBoard.Scope(filterMeta), 
                ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// Combines two applicators built from the same filterMeta: one excludes closed assets, the
        /// other includes the scheme-selected scopes. The composite gets null as its name, unlike
        /// the named dependency composites, and has no ApplicatorName tag.
        /// </summary>
        internal static IFilterApplicator PlanningRoom_EpicBoard_List_Filter_Active_In_ScopeContext(IFilterMeta filterMeta) {
            return new MultiApplicator(null, new IFilterApplicator[]{
                Common_List_AssetState_Exclude_Closed(filterMeta),
                PlanningRoom_EpicBoard_SelectedInSchemes_Scopes_Include_ScopeContext(filterMeta)});
        }

        /// <summary>
        /// Owner filter for the epic board: the scope comes from the epic-board resolver, and the
        /// modifier is the member WorksOn include rather than an owner-specific modifier.
        /// </summary>
        [ApplicatorName("PlanningRoom/EpicBoard/Filter/Owner/Scope")]
        internal static IFilterApplicator PlanningRoom_EpicBoard_Filter_Owner_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.EpicBoard.Scope(filterMeta), 
                ModifierManager.Common.Member.WorksOn.Include());
        }

        #endregion

        #region WorkitemRequestList
        /// <summary>
        /// Workitem-planning request-board counterpart of the planning-room default below. Both use
        /// RequestList.DefaultAssetState, which takes filterMeta as an argument, unlike most
        /// modifiers in this class.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/RequestBoard/Default/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestBoard_Default_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.RequestBoard.Default.AssetState(filterMeta), 
                ModifierManager.RequestList.DefaultAssetState(filterMeta));
        }

        /// <summary>
        /// This owner filter uses the RequestList owner context modifier, while the planning-room
        /// request-board owner filter uses the Common request owner include, so a change to one
        /// modifier leaves the other board unaffected.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/RequestBoard/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestBoard_Filter_Owner(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.RequestBoard.Filter.Owner(filterMeta), ModifierManager.RequestList.Owner.Context());
        }

        /// <summary>
        /// Show-closed toggle that shares the RequestList.AssetStateClosed modifier, built from
        /// filterMeta, with the planning-room request-board toggle further down.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/RequestBoard/Filter/ShowClosed")]
        internal static IFilterApplicator Planning_WorkitemPlanning_RequestBoard_Filter_ShowClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Planning.WorkitemPlanning.RequestBoard.Filter.ShowClosed(filterMeta), ModifierManager.RequestList.AssetStateClosed(filterMeta));
        }

        /// <summary>
        /// Narrows the request board to the resolved scope through Common.Context.Scope, the same
        /// modifier used by the roadmapping scope and PlanningRoom/Scope applicators.
        /// </summary>
        [ApplicatorName("PlanningRoom/RequestBoard/ScopeContext")]
        internal static IFilterApplicator PlanningRoom_RequestBoard_ScopeContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RequestBoard.Scope(filterMeta), ModifierManager.Common.Context.Scope());
        }

        /// <summary>
        /// Its resolver comes from PlanningRoom.RequestBoard.Default, not from the
        /// workitem-planning branch, although the modifier is the same RequestList default.
        /// </summary>
        [ApplicatorName("PlanningRoom/RequestBoard/Default/AssetState")]
        internal static IFilterApplicator PlanningRoom_RequestBoard_Default_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RequestBoard.Default.AssetState(filterMeta), ModifierManager.RequestList.DefaultAssetState(filterMeta));
        }

        [ApplicatorName("PlanningRoom/RequestBoard/Filter/Owner")]
        internal static IFilterApplicator PlanningRoom_RequestBoard_Filter_Owner(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RequestBoard.Filter.Owner(filterMeta), ModifierManager.Common.Request.Owner.Include());
        }

        [ApplicatorName("PlanningRoom/RequestBoard/Filter/ShowClosed")]
        internal static IFilterApplicator PlanningRoom_RequestBoard_Filter_ShowClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RequestBoard.Filter.ShowClosed(filterMeta), ModifierManager.RequestList.AssetStateClosed(filterMeta));
        }

        #endregion

        #region Roadmapper

        /// <summary>
        /// Roadmapping filters start here. Most resolvers sit under PlanningRoom.Roadmapping.Filter
        /// and most modifiers under Common.Context, with EpicList modifiers used for the team,
        /// owner, closed-state and default asset-state filters.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Category")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Category(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.Category(filterMeta), ModifierManager.Common.Context.Category());
        }

        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Status")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.Status(filterMeta), ModifierManager.Common.Context.Status());
        }

        /// <summary>
        /// Team uses EpicList.Team.Context, while TargetTeam below uses Common.Context.TargetTeam,
        /// so the two tags are backed by different modifiers.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Team")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Team(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.Team(filterMeta), ModifierManager.EpicList.Team.Context());
        }

        [ApplicatorName("PlanningRoom/Roadmapping/Filter/TargetTeam")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_TargetTeam(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.TargetTeam(filterMeta), ModifierManager.Common.Context.TargetTeam());
        }

        /// <summary>
        /// Epic and Epic_Unassigned are separate tags: the unassigned variant has its own resolver
        /// and the EpicUnassigned modifier instead of reusing this pair.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Epic")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Epic(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.Epic(filterMeta), ModifierManager.Common.Context.Epic());
        }

        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Epic_Unassigned")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Epic_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.EpicUnassigned(filterMeta), ModifierManager.Common.Context.EpicUnassigned());
        }

        /// <summary>
        /// The root-epic filters repeat the epic pattern, with one applicator for chosen roots and
        /// a separate one for the unassigned case.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/EpicRoot")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_EpicRoot(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.EpicRoot(filterMeta), ModifierManager.Common.Context.EpicRoot());
        }

        [ApplicatorName("PlanningRoom/Roadmapping/Filter/EpicRoot_Unassigned")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.EpicRootUnassigned(filterMeta), ModifierManager.Common.Context.EpicRootUnassigned());
        }

        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Owner")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Owner(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.Owner(filterMeta), ModifierManager.EpicList.Owners.Context());
        }

        /// <summary>
        /// The unassigned-owner filter pairs its resolver with the OwnersCount modifier, whereas
        /// the plain owner filter above uses EpicList.Owners.Context.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/Owner_Unassigned")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_Owner_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.OwnerUnassigned(filterMeta), ModifierManager.Common.Context.OwnersCount());
        }

        [ApplicatorName("PlanningRoom/Roadmapping/Filter/StrategicTheme")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_StrategicTheme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.StrategicTheme(filterMeta), ModifierManager.Common.Context.StrategicTheme());
        }

        /// <summary>
        /// Like the owner case, the unassigned strategic-theme filter uses a count modifier,
        /// StrategicThemeCount, instead of the StrategicTheme modifier.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/StrategicTheme_Unassigned")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.StrategicThemeUnassigned(filterMeta),
                ModifierManager.Common.Context.StrategicThemeCount());
        }

        /// <summary>
        /// Unlike its roadmapping neighbours, this applicator takes its resolver from
        /// ResolverManager.Default.Context rather than the Roadmapping branch, and pairs it with
        /// the DefaultStrategicTheme modifier.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/DefaultStrategicTheme")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_Filter_DefaultStrategicTheme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.StrategicTheme(filterMeta), ModifierManager.Common.Context.DefaultStrategicTheme());
        }

        /// <summary>
        /// The method name starts with Planning_ but the tag starts with PlanningRoom/. The
        /// attribute carries the tag string, so renaming the method leaves the tag unchanged.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/StrategicThemesLevel")]
        internal static IFilterApplicator Planning_Roadmapping_Filter_StrategicThemesLevel(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.StrategicThemesLevel(filterMeta), ModifierManager.Common.Context.StrategicThemesLevel());
        }

        /// <summary>
        /// The unassigned level variant follows the same count-modifier pattern, using
        /// StrategicThemesLevelCount.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/StrategicThemesLevel_Unassigned")]
        internal static IFilterApplicator Planning_Roadmapping_Filter_StrategicThemesLevel_Unassigned(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.StrategicThemesLevelUnassigned(filterMeta), ModifierManager.Common.Context.StrategicThemesLevelCount());
        }

        /// <summary>
        /// The tag includes Filter/ while the method name omits it. The modifier is
        /// EpicList.AssetStateClosed, built from filterMeta.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/ShowClosed")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_ShowClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.ShowClosed(filterMeta), ModifierManager.EpicList.AssetStateClosed(filterMeta));
        }

        /// <summary>
        /// TrackedOnly pairs its resolver with ModifierManager.Null() instead of a field modifier,
        /// so this method adds no field-specific modifier for it.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/TrackedOnly")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_TrackedOnly(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.TrackedOnly(filterMeta), ModifierManager.Null());
        }

        /// <summary>
        /// EffectiveAssetState uses a Common.Context modifier that takes no filterMeta, unlike the
        /// EpicList asset-state modifiers beside it.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/EffectiveAssetState")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_EffectiveAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.Context.EffectiveAssetState());
        }

        /// <summary>
        /// Despite the Filter/AssetState tag, the resolver comes from Roadmapping.Default, and the
        /// modifier is EpicList.DefaultAssetState, built from filterMeta.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/Filter/AssetState")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Default.AssetState(filterMeta), ModifierManager.EpicList.DefaultAssetState(filterMeta));
        }

        /// <summary>
        /// Scope context for roadmapping; it uses the same Common.Context.Scope modifier as the
        /// request-board and planning-room scope applicators.
        /// </summary>
        [ApplicatorName("PlanningRoom/Roadmapping/ScopeContext")]
        internal static IFilterApplicator PlanningRoom_Roadmapping_ScopeContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Roadmapping.Scope(filterMeta), ModifierManager.Common.Context.Scope());
        }

        #endregion

        #region PlanningRoom/Settings/RemoveMember

        /// <summary>
        /// The member-removal Inactive toggle uses the BaseAsset CheckClosed modifier built from
        /// filterMeta. The issue-list, request-list and dependency include-closed toggles use the
        /// same modifier.
        /// </summary>
        [ApplicatorName("PlanningRoom/RemoveMember/Filter/Inactive")]
        internal static IFilterApplicator PlanningRoom_RemoveMember_Filter_Inactive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RemoveMember.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The add-member and remove-member filters each have their own resolver, but they share
        /// MemberLabels.Include for groups and Member.Scopes.Include for projects.
        /// </summary>
        [ApplicatorName("PlanningRoom/RemoveMember/Filter/MemberGroup")]
        internal static IFilterApplicator PlanningRoom_RemoveMember_Filter_MemberGroup(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RemoveMember.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
        }

        [ApplicatorName("PlanningRoom/AddMember/Filter/MemberGroup")]
        internal static IFilterApplicator PlanningRoom_AddMember_Filter_MemberGroup(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.AddMember.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include());
        }

        /// <summary>
        /// Project filter for adding members; the remove-member project filter below builds the
        /// same modifier over a different resolver.
        /// </summary>
        [ApplicatorName("PlanningRoom/AddMember/Filter/Project")]
        internal static IFilterApplicator PlanningRoom_AddMember_Filter_Project(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.AddMember.Filter.Project(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }

        [ApplicatorName("PlanningRoom/RemoveMember/Filter/Project")]
        internal static IFilterApplicator PlanningRoom_RemoveMember_Filter_Project(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RemoveMember.Filter.Project(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }
        #endregion

        #region IssueList

        /// <summary>
        /// Pairs the default closed asset-state resolver with the BaseAsset Exclude modifier. The
        /// Team/AssetState and RequestList NotClosed applicators build exactly the same pair under
        /// other tags.
        /// </summary>
        [ApplicatorName("PlanningRoom/IssueList/Default/NotClosed")]
        internal static IFilterApplicator PlanningRoom_IssueList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Scope comes from ResolverManager.Default.Context rather than a PlanningRoom resolver,
        /// and is applied through the Issue scope include.
        /// </summary>
        [ApplicatorName("PlanningRoom/IssueList/Filter/Scope")]
        internal static IFilterApplicator PlanningRoom_IssueList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Issue.Scope.Include());
        }

        /// <summary>
        /// The owner and team filters each pair a PlanningRoom.IssueList resolver with an
        /// Issue-specific include modifier.
        /// </summary>
        [ApplicatorName("PlanningRoom/IssueList/Filter/Owner")]
        internal static IFilterApplicator PlanningRoom_IssueList_Filter_Owner(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.IssueList.Filter.Owner(filterMeta), ModifierManager.Common.Issue.Owner.Include());
        }

        [ApplicatorName("PlanningRoom/IssueList/Filter/Team")]
        internal static IFilterApplicator PlanningRoom_IssueList_Filter_Team(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.IssueList.Filter.Team(filterMeta), ModifierManager.Common.Issue.Team.Include());
        }

        /// <summary>
        /// Tagged under Team, but it builds the same closed-state exclusion as the NotClosed
        /// default above, with no team resolver involved.
        /// </summary>
        [ApplicatorName("PlanningRoom/IssueList/Filter/Team/AssetState")]
        internal static IFilterApplicator PlanningRoom_IssueList_Filter_Team_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// Inactive toggle for issues: it has its own IssueList resolver and the shared CheckClosed
        /// modifier built from filterMeta.
        /// </summary>
        [ApplicatorName("PlanningRoom/IssueList/Filter/Inactive")]
        internal static IFilterApplicator PlanningRoom_IssueList_Filter_Inactive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.IssueList.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region RequestList targeted to SecondaryWorkitemRequestList

        /// <summary>
        /// The request list default is the same resolver and modifier pair as the issue-list
        /// NotClosed default, under a RequestList tag.
        /// </summary>
        [ApplicatorName("PlanningRoom/RequestList/Default/NotClosed")]
        internal static IFilterApplicator PlanningRoom_RequestList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// As with the issue list, scope is resolved from Default.Context and applied through the
        /// Request scope include.
        /// </summary>
        [ApplicatorName("PlanningRoom/RequestList/Filter/Scope")]
        internal static IFilterApplicator PlanningRoom_RequestList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), 
                ModifierManager.Common.Request.Scope.Include());
        }

        /// <summary>
        /// Uses Common.Request.Owner.Include, the same modifier as the planning-room request-board
        /// owner filter, but with the RequestList resolver.
        /// </summary>
        [ApplicatorName("PlanningRoom/RequestList/Filter/Owner")]
        internal static IFilterApplicator PlanningRoom_RequestList_Filter_Owner(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RequestList.Filter.Owner(filterMeta),ModifierManager.Common.Request.Owner.Include());
        }
        
        /// <summary>
        /// Inactive toggle for requests, with its own resolver and the shared CheckClosed modifier.
        /// </summary>
        [ApplicatorName("PlanningRoom/RequestList/Filter/Inactive")]
        internal static IFilterApplicator PlanningRoom_RequestList_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.PlanningRoom.RequestList.Filter.Inactive(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region Scope

        /// <summary>
        /// Planning-room-wide scope applicator, whose resolver sits at the PlanningRoom root rather
        /// than under a board branch.
        /// </summary>
        [ApplicatorName("PlanningRoom/Scope")]
        internal static IFilterApplicator PlanningRoom_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Scope(filterMeta), ModifierManager.Common.Context.Scope());
        }

        #endregion

        #region PlanningRoom Context

        /// <summary>
        /// The method is named PlanningRoom_PlanningRoom but tagged PlanningRoom/Context. It pairs
        /// the planning-room context resolver with Common.Context.PlanningRoom.
        /// </summary>
        [ApplicatorName("PlanningRoom/Context")]
        internal static IFilterApplicator PlanningRoom_PlanningRoom(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.PlanningRoom.Context(filterMeta), ModifierManager.Common.Context.PlanningRoom());
        }

        #endregion
        #endregion

        #region Dependencies

        /// <summary>
        /// The SwitchApplicator receives its own tag string, the resolved downstream theme and the
        /// Workitem Theme include. It also receives Oid.Null.Token paired with the Theme NotExists
        /// modifier.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstream/Theme")]
        internal static IFilterApplicator Dependencies_AssignDownstream_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Dependencies/AssignDownstream/Theme", ResolverManager.Dependencies.AssignDownstream.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), 
                Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists());
        }

        /// <summary>
        /// Restricts downstream candidates through the Workitem scope include, over the
        /// AssignDownstream scope resolver.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstream/Scope")]
        internal static IFilterApplicator Dependencies_AssignDownstream_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignDownstream.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The include-closed toggle for downstream assignment, using the CheckClosed modifier
        /// built from filterMeta.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstream/IncludeClosed")]
        internal static IFilterApplicator Dependencies_AssignDownstream_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignDownstream.IncludeClosed(filterMeta), 
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Bundles the scope, theme, asset-type and include-closed applicators, each built anew
        /// from the same filterMeta, into a named MultiApplicator. The first, second and fourth
        /// also have their own tags; the asset-type one is private.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstream/DependencySelector/Filters")]
        internal static IFilterApplicator Dependencies_AssignDownstream_DependencySelector_Filters(IFilterMeta filterMeta)
        {
            return new MultiApplicator("Dependencies/AssignDownstream/DependencySelector/Filters", new IFilterApplicator[]{
                Dependencies_AssignDownstream_Scope(filterMeta),
                Dependencies_AssignDownstream_Theme(filterMeta),
                Dependencies_AssignDownstream_AssetTypes(filterMeta), 
                Dependencies_AssignDownstream_IncludeClosed(filterMeta)
            });
        }

        /// <summary>
        /// Private helper reached only through the downstream Filters composite. It pairs the
        /// asset-type resolver with PrimaryWorkitem.AssetType.Clear.Include.
        /// </summary>
        private static IFilterApplicator Dependencies_AssignDownstream_AssetTypes(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignDownstream.AssetType(filterMeta), 
                ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Combines a not-closed asset-state applicator with an ID exclusion based on the asset
        /// list context. The upstream defaults reuse both factories, so changing either affects
        /// both directions.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstream/DependencySelector/Defaults")]
        internal static IFilterApplicator Dependencies_AssignDownstream_DependencySelector_Defaults(IFilterMeta filterMeta)
        {
            return new MultiApplicator("Dependencies/AssignDownstream/DependencySelector/Defaults", new IFilterApplicator[]{
                Common_BaseAsset_AssetState_NotClosed(filterMeta), 
                Common_BaseAsset_ID_Exclude_AssetListContext(filterMeta)
            });
        }

        /// <summary>
        /// Mirrors the downstream theme switch, with the same modifiers and null-Oid token, but
        /// resolves from the AssignUpstream branch.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstream/Theme")]
        internal static IFilterApplicator Dependencies_AssignUpstream_Theme(IFilterMeta filterMeta)
        {
            return new SwitchApplicator("Dependencies/AssignUpstream/Theme", ResolverManager.Dependencies.AssignUpstream.Theme(filterMeta), 
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists());
        }

        /// <summary>
        /// Upstream scope and include-closed repeat the downstream pairs over AssignUpstream
        /// resolvers.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstream/Scope")]
        internal static IFilterApplicator Dependencies_AssignUpstream_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignUpstream.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Dependencies/AssignUpstream/IncludeClosed")]
        internal static IFilterApplicator Dependencies_AssignUpstream_IncludeClosed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignUpstream.IncludeClosed(filterMeta), 
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Same four members in the same order as the downstream Filters composite. Editing one
        /// direction does not change the other.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstream/DependencySelector/Filters")]
        internal static IFilterApplicator Dependencies_AssignUpstream_DependencySelector_Filters(IFilterMeta filterMeta)
        {
            return new MultiApplicator("Dependencies/AssignUpstream/DependencySelector/Filters", new IFilterApplicator[]{
                Dependencies_AssignUpstream_Scope(filterMeta), 
                Dependencies_AssignUpstream_Theme(filterMeta),
                Dependencies_AssignUpstream_AssetTypes(filterMeta), 
                Dependencies_AssignUpstream_IncludeClosed(filterMeta)
            });
        }

        /// <summary>
        /// Private upstream asset-type helper, reached only through the upstream Filters composite.
        /// </summary>
        private static IFilterApplicator Dependencies_AssignUpstream_AssetTypes(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignUpstream.AssetType(filterMeta), 
                                         ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }

        /// <summary>
        /// Identical members to the downstream defaults composite; only the name string differs.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstream/DependencySelector/Defaults")]
        internal static IFilterApplicator Dependencies_AssignUpstream_DependencySelector_Defaults(IFilterMeta filterMeta)
        {
            return new MultiApplicator("Dependencies/AssignUpstream/DependencySelector/Defaults", new IFilterApplicator[]{
                Common_BaseAsset_AssetState_NotClosed(filterMeta), 
                Common_BaseAsset_ID_Exclude_AssetListContext(filterMeta)
                                     });
        }

        /// <summary>
        /// Downstream epic assignment defines only scope and include-closed applicators here, with
        /// no theme, asset-type or composite factory.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstreamEpic/Scope")]
        internal static IFilterApplicator Dependencies_AssignDownstreamEpic_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignDownstreamEpic.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// Uses the same CheckClosed modifier as the other include-closed toggles, over the
        /// AssignDownstreamEpic resolver.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstreamEpic/IncludeClosed")]
        internal static IFilterApplicator Dependencies_AssignDownstreamEpic_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Dependencies.AssignDownstreamEpic.IncludeClosed(filterMeta), 
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        #endregion
    }
}
