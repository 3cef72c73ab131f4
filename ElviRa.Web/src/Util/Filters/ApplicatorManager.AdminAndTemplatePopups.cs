/*
 * Maps string keys for admin lists, a project gantt graph, popups and MVR quick-add panels to
 * filter applicators, each built by a static method tagged with ApplicatorName. Every method takes
 * the filter metadata, asks ResolverManager for a resolver fed with that metadata, picks a
 * modifier from ModifierManager.Common and wraps the two in a new applicator. Most use
 * DefaultApplicator; only the regression-test owner filter uses SwitchApplicator, with an extra
 * token value and a second modifier. The methods hold and share no state, so they can be called in
 * any order, and each call yields a fresh object.
 */
using System.ComponentModel;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager {
        #region Admin-ProjectTeamTreeList

        /// <summary>
        /// Default rows pair the generic closed-state resolver with the parameterless BaseAsset
        /// asset-state Exclude modifier. The same pair backs the ProjectTeamList, BuildProjectList
        /// and RegressionTestList defaults and both quick-add ClosedAssetState keys below, so each
        /// copy must be edited on its own.
        /// </summary>
        [ApplicatorName("Admin/ProjectTeamTreeList/Default/NotClosed")]
        internal static IFilterApplicator Admin_ProjectTeamTreeList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// In this filter variant, the list's own Inactive resolver goes to CheckClosed, which,
        /// unlike Exclude, is also handed the metadata.
        /// </summary>
        [ApplicatorName("Admin/ProjectTeamTreeList/Filter/Inactive")]
        internal static IFilterApplicator Admin_ProjectTeamTreeList_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.ProjectTeamTreeList.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region Admin-ProjectTeamList

        /// <summary>
        /// Same resolver and modifier as the tree-list default at the top; editing one leaves the
        /// other unchanged.
        /// </summary>
        [ApplicatorName("Admin/ProjectTeamList/Default/NotClosed")]
        internal static IFilterApplicator Admin_ProjectTeamList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The tree list's filter key is Inactive and this one's is Closed, yet both end in the
        /// same CheckClosed modifier with the metadata.
        /// </summary>
        [ApplicatorName("Admin/ProjectTeamList/Filter/Closed")]
        internal static IFilterApplicator Admin_ProjectTeamList_Filter_Closed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.ProjectTeamList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion
        #region Admin-MetaAssetTypes

        /// <summary>
        /// The sub-query resolver's value goes to Context.MetaDate, a context modifier rather than
        /// an asset-attribute one, and that modifier takes no metadata.
        /// </summary>
        [ApplicatorName("Admin/MetaAssetTypesList/SubQuery/MetaDate")]
        internal static IFilterApplicator Admin_MetaAssetTypesList_SubQuery_MetaDate(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MetaAssetTypesList.SubQuery.MetaDate(filterMeta), ModifierManager.Common.Context.MetaDate());
        }
        #endregion
        #region CustomLists

        /// <summary>
        /// The custom-list context OID resolver is paired with Include on AssetType.Base; the
        /// resolver receives the metadata, the modifier does not.
        /// </summary>
        [ApplicatorName("Admin/CustomListTypesList/Default/BaseListType")]
        internal static IFilterApplicator Admin_CustomListTypesList_Default_BaseListType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.CustomListContextOid(filterMeta), ModifierManager.Common.AssetType.Base.Include());
        }

        /// <summary>
        /// The negation in the key comes from the modifier: the resolver is the IsCanned one, and
        /// Exclude is applied to the asset type's IsCanned attribute.
        /// </summary>
        [ApplicatorName("Admin/CustomListTypesList/Default/IsNotCanned")]
        internal static IFilterApplicator Admin_CustomListTypesList_Default_IsNotCanned(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.CustomListTypesList.Default.IsCanned(filterMeta), ModifierManager.Common.AssetType.IsCanned.Exclude());
        }
        #endregion

        #region Member-MemberList

        /// <summary>
        /// Same CheckClosed modifier as the project-team filters; only the resolver, taken from the
        /// MemberList branch, differs.
        /// </summary>
        [ApplicatorName("Admin/MemberList/Filter/Inactive")]
        internal static IFilterApplicator Admin_MemberList_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MemberList.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// The member-specific CheckProtected modifier, also given the metadata, pairs with the
        /// list's Protected resolver.
        /// </summary>
        [ApplicatorName("Admin/MemberList/Filter/Protected")]
        internal static IFilterApplicator Admin_MemberList_Filter_Protected(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MemberList.Filter.Protected(filterMeta), ModifierManager.Common.Member.CheckProtected(filterMeta));
        }

        /// <summary>
        /// The IsNotCollaborator resolver is paired with Exclude on IsCollaborator; the
        /// guest-collaborator list below applies Include to that same attribute.
        /// </summary>
        [ApplicatorName("Admin/MemberList/Filter/IsNotCollaborator")]
        internal static IFilterApplicator Admin_MemberList_Filter_IsNotCollaborator(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MemberList.Filter.IsNotCollaborator(filterMeta), ModifierManager.Common.Member.IsCollaborator.Exclude());
        }
        #endregion

        #region Member-MemberGroups

        /// <summary>
        /// The Deleted resolver feeds the MemberLabel.Deleted modifier, which, like CheckClosed,
        /// also takes the metadata.
        /// </summary>
        [ApplicatorName("Admin/MemberGroups/Filter/Deleted")]
        internal static IFilterApplicator Admin_Member_Groups_Filter_Deleted(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MemberGroups.Filter.Deleted(filterMeta), ModifierManager.Common.MemberLabel.Deleted(filterMeta));
        }

        #endregion

        #region Member-GuestCollaboratorList

        /// <summary>
        /// Inactive is again expressed through CheckClosed with the metadata, as on the member and
        /// project-team lists.
        /// </summary>
        [ApplicatorName("Admin/GuestCollaboratorList/Filter/Inactive")]
        internal static IFilterApplicator Admin_GuestCollaboratorList_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.GuestCollaboratorList.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Mirrors the member list's IsNotCollaborator entry, with Include in place of Exclude on
        /// the same IsCollaborator attribute.
        /// </summary>
        [ApplicatorName("Admin/GuestCollaboratorList/Filter/IsCollaborator")]
        internal static IFilterApplicator Admin_GuestCollaboratorList_Filter_IsCollaborator(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.GuestCollaboratorList.Filter.IsCollaborator(filterMeta), ModifierManager.Common.Member.IsCollaborator.Include());
        }

        #endregion

        #region Member-MemberGroupList

        /// <summary>
        /// The assign and remove entries each take a resolver from their own AssignMember or
        /// RemoveMember branch, but both apply CheckClosed with the metadata.
        /// </summary>
        [ApplicatorName("Admin/MemberGroupList/AssignMember/Filter/Inactive")]
        internal static IFilterApplicator Admin_MemberGroupList_AssignMember_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MemberGroupList.AssignMember.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Counterpart of the assign entry above; only the resolver branch differs.
        /// </summary>
        [ApplicatorName("Admin/MemberGroupList/RemoveMember/Filter/Inactive")]
        internal static IFilterApplicator Admin_MemberGroupList_RemoveMember_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.MemberGroupList.RemoveMember.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region Member-ProjectGroupList

        /// <summary>
        /// Same split as the member-group list: AssignScope and RemoveScope resolvers with one
        /// shared CheckClosed modifier.
        /// </summary>
        [ApplicatorName("Admin/ProjectGroupList/AssignScope/Filter/Inactive")]
        internal static IFilterApplicator Admin_ProjectGroupList_AssignScope_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.ProjectGroupList.AssignScope.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        [ApplicatorName("Admin/ProjectGroupList/RemoveScope/Filter/Inactive")]
        internal static IFilterApplicator Admin_ProjectGroupList_RemoveScope_Filter_Inactive(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.ProjectGroupList.RemoveScope.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region BuildProjectList

        /// <summary>
        /// Repeats the project-team pattern: the generic closed resolver with Exclude for the
        /// default, and a list-specific Closed resolver with CheckClosed for the filter.
        /// </summary>
        [ApplicatorName("Admin/BuildProjectList/Default/NotClosed")]
        internal static IFilterApplicator Admin_BuildProjectList_Default_NotClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Admin/BuildProjectList/Filter/Closed")]
        internal static IFilterApplicator Admin_BuildProjectList_Filter_Closed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.BuildProjectList.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region ScheduleList

        /// <summary>
        /// The key says ShowClosed where the other lists say Closed or Inactive, but the modifier
        /// is the same CheckClosed call with the metadata.
        /// </summary>
        [ApplicatorName("Admin/ScheduleList/Filter/ShowClosed")]
        internal static IFilterApplicator Admin_ScheduleList_Filter_ShowClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Admin.ScheduleList.Filter.ShowClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #region Graphs

        #region Summary

        #region Project.Gantt
        /// <summary>
        /// Reuses the generic closed-state resolver, but sends its value to the parameterless
        /// Context.ScopeAssetState modifier instead of the BaseAsset Exclude used by the list
        /// defaults.
        /// </summary>
        [ApplicatorName("Graphs/Summary/Project/Gantt/ClosedContext")]
        internal static IFilterApplicator Graphs_Summary_Project_Gantt_ClosedContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.Context.ScopeAssetState());
        }
        #endregion

        #endregion

        #endregion

        #region Popups

        #region RegressionTestList

        [ApplicatorName("Popups/RegressionTestList/Default/ClosedAssetState")]
        internal static IFilterApplicator Popups_RegressionTestList_Default_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The suite filter applies Exclude on RegressionSuite, while every other Filter key in
        /// this region applies Include.
        /// </summary>
        [ApplicatorName("Popups/RegressionTestList/Filter/RegressionSuite")]
        internal static IFilterApplicator Popups_RegressionTestList_Filter_RegressionSuite(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.RegressionTestList.Filter.RegressionSuite(filterMeta), ModifierManager.Common.RegressionTest.RegressionSuite.Exclude());
        }

        /// <summary>
        /// Scope comes from the generic context resolver, not from the RegressionTestList branch
        /// that the team, owner, category and status filters use.
        /// </summary>
        [ApplicatorName("Popups/RegressionTestList/Filter/Scope")]
        internal static IFilterApplicator Popups_RegressionTestList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.RegressionTest.Scope.Include());
        }
        
        [ApplicatorName("Popups/RegressionTestList/Filter/Team")]
        internal static IFilterApplicator Popups_RegressionTestList_Filter_Team(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.RegressionTestList.Filter.Team(filterMeta), ModifierManager.Common.RegressionTest.Team.Include());
        }

        [ApplicatorName("Popups/RegressionTestList/Filter/Owner")]
        internal static IFilterApplicator Popups_RegressionTestList_Filter_Owner(IFilterMeta filterMeta) {
            // The first argument repeats the attribute key word for word. After the resolver and
            // the Owners Include modifier come Oid.Null.Token and a NotExists modifier on the same
            // Owners relation. It is the only applicator in this file given a token value and a
            // second modifier.
            return new SwitchApplicator("Popups/RegressionTestList/Filter/Owner",
                ResolverManager.Popups.RegressionTestList.Filter.Owner(filterMeta), 
                ModifierManager.Common.RegressionTest.Owners.Include(),
                Oid.Null.Token, 
                ModifierManager.Common.RegressionTest.Owners.NotExists());
        }

        [ApplicatorName("Popups/RegressionTestList/Filter/Category")]
        internal static IFilterApplicator Popups_RegressionTestList_Filter_Category(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.RegressionTestList.Filter.Category(filterMeta), ModifierManager.Common.RegressionTest.Category.Include());
        }

        [ApplicatorName("Popups/RegressionTestList/Filter/Status")]
        internal static IFilterApplicator Popups_RegressionTestList_Filter_Status(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.RegressionTestList.Filter.Status(filterMeta), ModifierManager.Common.RegressionTest.Status.Include());
        }
        #endregion

        #region StoryTemplateList

        /// <summary>
        /// Template lists flip the default: the template-state resolver is applied with Include,
        /// where the closed-state defaults above use Exclude.
        /// </summary>
        [ApplicatorName("Popups/StoryTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_StoryTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        /// <summary>
        /// The scope filter goes through the Workitem.Scope modifier, as the defect and epic
        /// template lists also do; the request list uses Request.Scope instead.
        /// </summary>
        [ApplicatorName("Popups/StoryTemplateList/Filter/Scope")]
        internal static IFilterApplicator Popups_StoryTemplateList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.StoryTemplateList.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The ClosedOrDead resolver is paired with Exclude on Workitem.Scope.AssetState, so the
        /// state test is placed on the item's scope rather than on the BaseAsset state used by the
        /// other defaults.
        /// </summary>
        [ApplicatorName("Popups/StoryTemplateList/Default/ScopeAssetState")]
        internal static IFilterApplicator Popups_StoryTemplateList_Default_ScopeAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.ClosedOrDead(filterMeta), ModifierManager.Common.Workitem.Scope.AssetState.Exclude());
        }

        /// <summary>
        /// The SubQuery keys pair the multi-value TaskTest asset-type resolver with Include on
        /// Workitem.AssetType.
        /// </summary>
        [ApplicatorName("Popups/StoryTemplateList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Popups_StoryTemplateList_SubQuery_Default_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        /// <summary>
        /// Same template-state pair as this list's top-level default, registered under the SubQuery
        /// key.
        /// </summary>
        [ApplicatorName("Popups/StoryTemplateList/SubQuery/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_StoryTemplateList_SubQuery_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }
        #endregion

        #region DefectTemplateList

        [ApplicatorName("Popups/DefectTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_DefectTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        /// <summary>
        /// This key lacks the List suffix that the other DefectTemplateList keys and this method's
        /// name carry; the pair is the same ClosedOrDead scope-state exclusion as on the story
        /// list.
        /// </summary>
        [ApplicatorName("Popups/DefectTemplate/Default/ScopeAssetState")]
        internal static IFilterApplicator Popups_DefectTemplateList_Default_ScopeAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.ClosedOrDead(filterMeta), ModifierManager.Common.Workitem.Scope.AssetState.Exclude());
        }

        [ApplicatorName("Popups/DefectTemplateList/Filter/Scope")]
        internal static IFilterApplicator Popups_DefectTemplateList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.DefectTemplateList.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// Same multi-value TaskTest sub-query as the story template list; the epic list below uses
        /// the single Test resolver instead.
        /// </summary>
        [ApplicatorName("Popups/DefectTemplateList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Popups_DefectTemplateList_SubQuery_Default_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        [ApplicatorName("Popups/DefectTemplateList/SubQuery/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_DefectTemplateList_SubQuery_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }
        #endregion

        #region EpicTemplateList

        [ApplicatorName("Popups/EpicTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_EpicTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Popups/EpicTemplateList/Filter/Scope")]
        internal static IFilterApplicator Popups_EpicTemplateList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.EpicTemplateList.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Popups/EpicTemplateList/Default/ScopeAssetState")]
        internal static IFilterApplicator Popups_EpicTemplateList_Default_ScopeAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.ClosedOrDead(filterMeta), ModifierManager.Common.Workitem.Scope.AssetState.Exclude());
        }

        /// <summary>
        /// Unlike the story and defect lists, the epic sub-query resolves AssetType.Test rather
        /// than MultiValue.TaskTest.
        /// </summary>
        [ApplicatorName("Popups/EpicTemplateList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Popups_EpicTemplateList_SubQuery_Default_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetType.Test(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        [ApplicatorName("Popups/EpicTemplateList/SubQuery/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_EpicTemplateList_SubQuery_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }
        #endregion

        #region RequestTemplateList

        /// <summary>
        /// Request templates have only two entries: the template-state default and a scope filter
        /// through Request.Scope rather than Workitem.Scope.
        /// </summary>
        [ApplicatorName("Popups/RequestTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Popups_RequestTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Popups/RequestTemplateList/Filter/Scope")]
        internal static IFilterApplicator Popups_RequestTemplateList_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Popups.RequestTemplateList.Filter.Scope(filterMeta), ModifierManager.Common.Request.Scope.Include());
        }
        #endregion

        #endregion

        #region MVRs

        #region RetrospectiveMVR

        /// <summary>
        /// The generic context-asset resolver feeds Context.ContextOid; the ScopeMVR, GoalMVR,
        /// IssueMVR, StoryMVR and EpicMVR context keys below use the same pair.
        /// </summary>
        [ApplicatorName("MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Context/Asset")]
        internal static IFilterApplicator MVRs_RetrospectiveMVR_RetrospectiveIssues_QuickAdd_Context_Asset(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }

        /// <summary>
        /// The quick-add scope resolver feeds Include on Issue.Scope.ParentMeAndUp; the issue MVR
        /// does the same through Retrospective.Scope.ParentMeAndUp.
        /// </summary>
        [ApplicatorName("MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Filter/Scope")]
        internal static IFilterApplicator MVRs_RetrospectiveMVR_RetrospectiveIssues_QuickAdd_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.RetrospectiveMVR.RetrospectiveIssues.QuickAdd.Filter.Scope(filterMeta), ModifierManager.Common.Issue.Scope.ParentMeAndUp.Include());
        }

        /// <summary>
        /// Same closed-state pair as the list defaults, here registered as a Filter key.
        /// </summary>
        [ApplicatorName("MVRs/RetrospectiveMVR/RetrospectiveIssues/QuickAdd/Filter/ClosedAssetState")]
        internal static IFilterApplicator MVRs_RetrospectiveMVR_RetrospectiveIssues_QuickAdd_Filter_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }
        #endregion

        #region ScopeMVR

        [ApplicatorName("MVRs/ScopeMVR/ScopeTargets/QuickAdd/Context/ContextOid")]
        internal static IFilterApplicator MVRs_ScopeMVR_ScopeTargets_QuickAdd_Context_ContextOid(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }
        #endregion

        #region GoalMVR

        [ApplicatorName("MVRs/GoalMVR/GoalTargetedBy/QuickAdd/Context/ContextOid")]
        internal static IFilterApplicator MVRs_GoalMVR_GoalTargetedBy_QuickAdd_Context_ContextOid(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }
        #endregion

        #region IssueMVR

        [ApplicatorName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Context/Asset")]
        internal static IFilterApplicator MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Context_Asset(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }

        [ApplicatorName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Scope")]
        internal static IFilterApplicator MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Filter.Scope(filterMeta), ModifierManager.Common.Retrospective.Scope.ParentMeAndUp.Include());
        }

        /// <summary>
        /// The timebox filter is split over three keys: this resolver with Include on Timebox, a
        /// closed-timebox exclusion and a scope restriction on the timebox schedule.
        /// </summary>
        [ApplicatorName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox")]
        internal static IFilterApplicator MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Filter.Timebox(filterMeta), ModifierManager.Common.Retrospective.Timebox.Include());
        }

        /// <summary>
        /// Uses the TimeboxState closed resolver with Exclude on Timebox.State.Code, not the
        /// AssetState pair used elsewhere.
        /// </summary>
        [ApplicatorName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox/AssetState")]
        internal static IFilterApplicator MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.TimeboxState.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.Exclude());
        }

        /// <summary>
        /// Reuses the Filter/Scope resolver from this quick-add branch but matches it against
        /// Timebox.Schedule.ScheduledScopes instead of Retrospective.Scope, so changing that
        /// resolver affects both keys.
        /// </summary>
        [ApplicatorName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/Timebox/Scope")]
        internal static IFilterApplicator MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_Timebox_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.IssueMVR.IssueRetrospectives.QuickAdd.Filter.Scope(filterMeta), ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        [ApplicatorName("MVRs/IssueMVR/IssueRetrospectives/QuickAdd/Filter/ClosedAssetState")]
        internal static IFilterApplicator MVRs_IssueMVR_IssueRetrospectives_QuickAdd_Filter_ClosedAssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        #endregion

        #region StoryMVR

        [ApplicatorName("MVRs/StoryMVR/StoryGoals/Context/Asset")]
        internal static IFilterApplicator MVRs_StoryMVR_StoryGoals_Context_Asset(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }

        /// <summary>
        /// Pairs the context's primary-scope resolver with Include on Goal.TargetedBy.
        /// </summary>
        [ApplicatorName("MVRs/StoryMVR/StoryGoals/QuickAdd/Default/TargetedBy")]
        internal static IFilterApplicator MVRs_StoryMVR_StoryGoals_QuickAdd_Default_TargetedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Goal.TargetedBy.Include());
        }

        /// <summary>
        /// ShowAll works on the same TargetedBy member as the default above, but through Remove,
        /// which also takes the metadata while Include does not.
        /// </summary>
        [ApplicatorName("MVRs/StoryMVR/StoryGoals/QuickAdd/Filter/ShowAll")]
        internal static IFilterApplicator MVRs_StoryMVR_StoryGoals_QuickAdd_Filter_ShowAll(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.StoryMVR.StoryGoals.QuickAdd.Filter.ShowAll(filterMeta), ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }

        #endregion

        #region EpicMVR

        /// <summary>
        /// Epic goals register only this context entry here, with no quick-add default or ShowAll
        /// pair as on the story MVR.
        /// </summary>
        [ApplicatorName("MVRs/EpicMVR/EpicGoals/Context/Asset")]
        internal static IFilterApplicator MVRs_EpicMVR_EpicGoals_Context_Asset(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }
        #endregion

        #endregion
    }
}
