/*
 * Registers named filter applicators for the epic, theme, defect and test set relationship views,
 * the goal quick-add pickers and two dropdowns, building a new applicator from the IFilterMeta
 * passed in on every call. Most factories pair a resolver from ResolverManager with a modifier
 * from ModifierManager inside a DefaultApplicator, so the resolver supplies a value and the
 * modifier decides how that value shapes the filter. Theme pickers use a SwitchApplicator instead.
 * The Defaults and Filters groups call several sibling factories with the same filterMeta and
 * bundle the results in a MultiApplicator. The ApplicatorName text on each method matches its
 * method name with slashes for underscores, and grouped or switched applicators repeat that text
 * as their own name, so keep all three in step when renaming.
 */
using System.Collections.Generic;
using ElviRa;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager {
        /// <summary>
        /// The primary scope read from the filter context goes into the Goal TargetedBy Include
        /// modifier; the Theme, Defect and TestSet goal quick-add defaults below are built the same
        /// way, with only the attribute name differing.
        /// </summary>
        [ApplicatorName("MVRs/EpicMVR/EpicGoals/QuickAdd/Default/TargetedBy")]
        internal static IFilterApplicator MVRs_EpicMVR_EpicGoals_QuickAdd_Default_TargetedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Goal.TargetedBy.Include());
        }
        /// <summary>
        /// ShowAll has a resolver of its own under the EpicGoals path and pairs it with the Remove
        /// form of the same TargetedBy modifier the Default applicator above uses, so both act on
        /// one goal field; Remove, unlike Include, takes filterMeta directly.
        /// </summary>
        [ApplicatorName("MVRs/EpicMVR/EpicGoals/QuickAdd/Filter/ShowAll")]
        internal static IFilterApplicator MVRs_EpicMVR_EpicGoals_QuickAdd_Filter_ShowAll(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.EpicMVR.EpicGoals.QuickAdd.Filter.ShowAll(filterMeta), ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }
        /// <summary>
        /// Passes the context asset to the Epic Milestone Exclude modifier; it carries a Common
        /// name while sitting among the MVR applicators, so look it up by that name rather than by
        /// section.
        /// </summary>
        [ApplicatorName("Common/Epic/Milestones/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Epic_Milestones_Exclude_AssetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.Milestone.Exclude());
        }
        /// <summary>
        /// The context asset feeds the ContextOid modifier, the same pairing the defect goals
        /// context applicator uses further down.
        /// </summary>
        [ApplicatorName("MVRs/ThemeMVR/ThemeGoals/Context/Asset")]
        internal static IFilterApplicator MVRs_ThemeMVR_ThemeGoals_Context_Asset(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }
        [ApplicatorName("MVRs/ThemeMVR/ThemeGoals/QuickAdd/Default/TargetedBy")]
        internal static IFilterApplicator MVRs_ThemeMVR_ThemeGoals_QuickAdd_Default_TargetedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Goal.TargetedBy.Include());
        }
        [ApplicatorName("MVRs/ThemeMVR/ThemeGoals/QuickAdd/Filter/ShowAll")]
        internal static IFilterApplicator MVRs_ThemeMVR_ThemeGoals_QuickAdd_Filter_ShowAll(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.ThemeMVR.ThemeGoals.QuickAdd.Filter.ShowAll(filterMeta), ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }
        /// <summary>
        /// The test set, defect and story assign scope pickers each read their own EpicMVR resolver
        /// but share the Workitem Scope Include modifier, so only the resolver path tells them
        /// apart.
        /// </summary>
        [ApplicatorName("MVRs/EpicMVR/TestSet/Assign/Scope")]
        internal static IFilterApplicator MVRs_EpicMVR_TestSet_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.TestSet.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        [ApplicatorName("MVRs/EpicMVR/Defect/Assign/Scope")]
        internal static IFilterApplicator MVRs_EpicMVR_Defect_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Defect.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        [ApplicatorName("MVRs/EpicMVR/Story/Assign/Scope")]
        internal static IFilterApplicator MVRs_EpicMVR_Story_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Story.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        /// <summary>
        /// These epic theme pickers use a plain DefaultApplicator with the Theme Include modifier,
        /// with no Oid.Null.Token branch like the dependants and dependencies theme switches have.
        /// </summary>
        [ApplicatorName("MVRs/EpicMVR/Defect/Assign/Theme")]
        internal static IFilterApplicator MVRs_EpicMVR_Defect_Assign_Theme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Defect.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include());
        }
        [ApplicatorName("MVRs/EpicMVR/Story/Assign/Theme")]
        internal static IFilterApplicator MVRs_EpicMVR_Story_Assign_Theme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Story.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include());
        }
        /// <summary>
        /// Besides its own name, this scope applicator is the first member built by the Dependants
        /// Filters group.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/Scope")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        /// <summary>
        /// Both the IncludeClosed resolver and the CheckClosed modifier receive filterMeta; this
        /// toggle lives in the Filters group, while the Defaults group carries the NotClosed
        /// applicator.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/IncludeClosed")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependants.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// Arguments run: name, theme resolver, Theme Include modifier, then Oid.Null.Token
        /// followed by the Theme NotExists modifier, then null. The same shape repeats in all four
        /// theme switches in this part, so a change to how the null-token case is filtered has to
        /// be made in each of them.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/Theme")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("DefectMVR/Dependants/Assign/Theme", ResolverManager.DefectMVR.Dependants.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        /// <summary>
        /// Reads the same Scope resolver as the assign scope applicator but applies
        /// ChildrenMeAndDown Include, so the theme dropdown and the scope picker share one scope
        /// value while filtering on it differently.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// Private, so code outside ApplicatorManager cannot call it directly; here it is used by
        /// the Filters group, pairing the AssetType resolver with the PrimaryWorkitem AssetType
        /// Clear Include modifier.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/AssetType")]
        private static IFilterApplicator DefectMVR_Dependants_Assign_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependants.Assign.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }
        /// <summary>
        /// The context asset goes to the Defect Dependencies Exclude modifier. The Dependants side
        /// uses the Dependencies modifiers and the Dependencies side uses the Dependants ones, so
        /// keep that crossing when copying a block.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/DefectContext")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_DefectContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Dependencies.Exclude());
        }
        /// <summary>
        /// Same context asset and Defect Dependencies modifier as the assign context above,
        /// differing only in Include versus Exclude.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Context")]
        internal static IFilterApplicator DefectMVR_Dependants_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Dependencies.Include());
        }
        /// <summary>
        /// Bundles, in this order, the defect context exclusion, the NotClosed state applicator and
        /// the ID exclusion of the context asset, each built from the same filterMeta; the other
        /// three Defaults groups for defect and test set relationships follow this pattern with
        /// their own context member.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/Defaults")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("DefectMVR/Dependants/Assign/Defaults",
                DefectMVR_Dependants_Assign_DefectContext(filterMeta),
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_BaseAsset_ID_Exclude_AssetContext(filterMeta)
            );
        }
        /// <summary>
        /// Bundles the four user-facing filters, scope, theme switch, asset type and IncludeClosed,
        /// each created from the same filterMeta; the private AssetType factory is reachable here
        /// because the group sits in the same class.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependants/Assign/Filters")]
        internal static IFilterApplicator DefectMVR_Dependants_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("DefectMVR/Dependants/Assign/Filters",
                DefectMVR_Dependants_Assign_Scope(filterMeta),
                DefectMVR_Dependants_Assign_Theme(filterMeta),
                DefectMVR_Dependants_Assign_AssetType(filterMeta),
                DefectMVR_Dependants_Assign_IncludeClosed(filterMeta)
            );
        }
        /// <summary>
        /// Mirrors the dependants defaults; its first member excludes through the Defect Dependants
        /// modifier instead of Dependencies.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/Defaults")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("DefectMVR/Dependencies/Assign/Defaults",
                DefectMVR_Dependencies_Assign_DefectContext(filterMeta),
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_BaseAsset_ID_Exclude_AssetContext(filterMeta)
            );
        }
        /// <summary>
        /// Same four members and order as the dependants Filters group, each drawn from the
        /// Dependencies resolver paths.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/Filters")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("DefectMVR/Dependencies/Assign/Filters",
                DefectMVR_Dependencies_Assign_Scope(filterMeta),
                DefectMVR_Dependencies_Assign_Theme(filterMeta),
                DefectMVR_Dependencies_Assign_AssetType(filterMeta),
                DefectMVR_Dependencies_Assign_IncludeClosed(filterMeta)
            );
        }
        /// <summary>
        /// The same Dependencies Scope resolver also drives the ThemeDropdown Scope applicator
        /// below, so changing it moves both.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/Scope")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        /// <summary>
        /// Like the dependants toggle, filterMeta goes to both the resolver and the CheckClosed
        /// modifier.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/IncludeClosed")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependencies.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// Same argument shape as the dependants theme switch, with the resolver taken from the
        /// Dependencies path.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/Theme")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("DefectMVR/Dependencies/Assign/Theme", ResolverManager.DefectMVR.Dependencies.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        /// <summary>
        /// Shares the Dependencies Scope resolver with the assign scope picker but uses the
        /// ChildrenMeAndDown Include modifier.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// Private like its dependants twin and used by the Dependencies Filters group.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/AssetType")]
        private static IFilterApplicator DefectMVR_Dependencies_Assign_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DefectMVR.Dependencies.Assign.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }
        /// <summary>
        /// The context asset goes to the Defect Dependants Exclude modifier, the crossed
        /// counterpart of the dependants assign context.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Assign/DefectContext")]
        internal static IFilterApplicator DefectMVR_Dependencies_Assign_DefectContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Dependants.Exclude());
        }
        /// <summary>
        /// Include counterpart of the assign context above, using the same Defect Dependants
        /// modifier.
        /// </summary>
        [ApplicatorName("DefectMVR/Dependencies/Context")]
        internal static IFilterApplicator DefectMVR_Dependencies_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Dependants.Include());
        }
        /// <summary>
        /// The context asset feeds the Defect SplitFromDefect Include modifier, the only use of
        /// that modifier in this part.
        /// </summary>
        [ApplicatorName("DefectMVR/SplitToDefects/Context")]
        internal static IFilterApplicator DefectMVR_SplitToDefects_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.SplitFromDefect.Include());
        }
        /// <summary>
        /// Same pairing as the theme goals context: context asset into ContextOid.
        /// </summary>
        [ApplicatorName("MVRs/DefectMVR/DefectGoals/Context/Asset")]
        internal static IFilterApplicator MVRs_DefectMVR_DefectGoals_Context_Asset(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }
        /// <summary>
        /// Primary scope into TargetedBy Include, matching the epic and theme goal defaults.
        /// </summary>
        [ApplicatorName("MVRs/DefectMVR/DefectGoals/QuickAdd/Default/TargetedBy")]
        internal static IFilterApplicator MVRs_DefectMVR_DefectGoals_QuickAdd_Default_TargetedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Goal.TargetedBy.Include());
        }
        /// <summary>
        /// Counterpart to the defect goal default, using the DefectGoals ShowAll resolver with
        /// TargetedBy Remove.
        /// </summary>
        [ApplicatorName("MVRs/DefectMVR/DefectGoals/QuickAdd/Filter/ShowAll")]
        internal static IFilterApplicator MVRs_DefectMVR_DefectGoals_QuickAdd_Filter_ShowAll(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.DefectMVR.DefectGoals.QuickAdd.Filter.ShowAll(filterMeta), ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }
        /// <summary>
        /// The view defaults combine NotDead with the Include form of the blocked primary workitems
        /// filter for the context asset; the assign defaults below differ in both, using NotClosed
        /// and Exclude.
        /// </summary>
        [ApplicatorName("TestSetMVR/BlockingIssues/Defaults")]
        internal static IFilterApplicator TestSetMVR_BlockingIssues_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("TestSetMVR/BlockingIssues/Defaults",
                Common_BaseAsset_AssetState_NotDead(filterMeta),
                Common_Issue_BlockedPrimaryWorkitems_Include_AssetContext(filterMeta)
            );
        }
        /// <summary>
        /// Two members only, with no ID exclusion of the context asset, unlike the dependants and
        /// dependencies assign defaults.
        /// </summary>
        [ApplicatorName("TestSetMVR/BlockingIssues/Assign/Defaults")]
        internal static IFilterApplicator TestSetMVR_BlockingIssues_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("TestSetMVR/BlockingIssues/Assign/Defaults",
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_Issue_BlockedPrimaryWorkitems_Exclude_AssetContext(filterMeta)
            );
        }
        /// <summary>
        /// The test set dependants and dependencies applicators repeat the defect structure,
        /// swapping in TestSetMVR resolver paths and TestSet modifiers.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/Scope")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        /// <summary>
        /// filterMeta goes to both the IncludeClosed resolver and the CheckClosed modifier, as in
        /// the defect toggles.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/IncludeClosed")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependants.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// Same switch shape as the defect theme pickers, reading the TestSetMVR Dependants theme
        /// resolver.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/Theme")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("TestSetMVR/Dependants/Assign/Theme", ResolverManager.TestSetMVR.Dependants.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        /// <summary>
        /// Shares the Dependants Scope resolver with the assign scope picker but applies
        /// ChildrenMeAndDown Include.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// Private and used by the test set Dependants Filters group.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/AssetType")]
        private static IFilterApplicator TestSetMVR_Dependants_Assign_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependants.Assign.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }
        /// <summary>
        /// The context asset goes to the TestSet Dependencies Exclude modifier, keeping the same
        /// crossing as the defect blocks.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/TestSetContext")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_TestSetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.TestSet.Dependencies.Exclude());
        }
        /// <summary>
        /// Include counterpart of the assign context above, on the same TestSet Dependencies
        /// modifier.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Context")]
        internal static IFilterApplicator TestSetMVR_Dependants_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.TestSet.Dependencies.Include());
        }
        /// <summary>
        /// Context exclusion, NotClosed and context ID exclusion, in the same order as the defect
        /// Defaults groups.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/Defaults")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("TestSetMVR/Dependants/Assign/Defaults",
                TestSetMVR_Dependants_Assign_TestSetContext(filterMeta),
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_BaseAsset_ID_Exclude_AssetContext(filterMeta)
            );
        }
        /// <summary>
        /// Scope, theme switch, asset type and IncludeClosed, matching the defect Filters order.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependants/Assign/Filters")]
        internal static IFilterApplicator TestSetMVR_Dependants_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("TestSetMVR/Dependants/Assign/Filters",
                TestSetMVR_Dependants_Assign_Scope(filterMeta),
                TestSetMVR_Dependants_Assign_Theme(filterMeta),
                TestSetMVR_Dependants_Assign_AssetType(filterMeta),
                TestSetMVR_Dependants_Assign_IncludeClosed(filterMeta)
            );
        }
        [ApplicatorName("TestSetMVR/Dependencies/Assign/Defaults")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_Defaults(IFilterMeta filterMeta) {
            // Like the dependants defaults, this list holds the NotClosed default, while the
            // IncludeClosed toggle sits in the Filters list.
            return new MultiApplicator("TestSetMVR/Dependencies/Assign/Defaults",
                TestSetMVR_Dependencies_Assign_TestSetContext(filterMeta),
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_BaseAsset_ID_Exclude_AssetContext(filterMeta)
            );
        }
        [ApplicatorName("TestSetMVR/Dependencies/Assign/Filters")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_Filters(IFilterMeta filterMeta) {
            // This list holds the IncludeClosed toggle, as the other assign pickers do.
            return new MultiApplicator("TestSetMVR/Dependencies/Assign/Filters",
                TestSetMVR_Dependencies_Assign_Scope(filterMeta),
                TestSetMVR_Dependencies_Assign_Theme(filterMeta),
                TestSetMVR_Dependencies_Assign_AssetType(filterMeta),
                TestSetMVR_Dependencies_Assign_IncludeClosed(filterMeta)
            );
        }
        /// <summary>
        /// Scope resolver shared with the ThemeDropdown Scope applicator below.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Assign/Scope")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        /// <summary>
        /// filterMeta feeds both the resolver and the CheckClosed modifier.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Assign/IncludeClosed")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependencies.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// The last of the four theme switches, with the same argument order.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Assign/Theme")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("TestSetMVR/Dependencies/Assign/Theme", ResolverManager.TestSetMVR.Dependencies.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        /// <summary>
        /// Same Dependencies Scope resolver with the ChildrenMeAndDown Include modifier.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// Private and used by the test set Dependencies Filters group.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Assign/AssetType")]
        private static IFilterApplicator TestSetMVR_Dependencies_Assign_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.TestSetMVR.Dependencies.Assign.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }
        /// <summary>
        /// The context asset goes to the TestSet Dependants Exclude modifier, crossed like the
        /// other Dependencies context applicators.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Assign/TestSetContext")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Assign_TestSetContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.TestSet.Dependants.Exclude());
        }
        /// <summary>
        /// Include counterpart on the same TestSet Dependants modifier.
        /// </summary>
        [ApplicatorName("TestSetMVR/Dependencies/Context")]
        internal static IFilterApplicator TestSetMVR_Dependencies_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.TestSet.Dependants.Include());
        }
        /// <summary>
        /// Primary scope into TargetedBy Include, as for the other goal quick-add defaults.
        /// </summary>
        [ApplicatorName("MVRs/TestSetMVR/TestSetGoals/QuickAdd/Default/TargetedBy")]
        internal static IFilterApplicator MVRs_TestSetMVR_TestSetGoals_QuickAdd_Default_TargetedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Goal.TargetedBy.Include());
        }
        /// <summary>
        /// TestSetGoals ShowAll resolver paired with TargetedBy Remove.
        /// </summary>
        [ApplicatorName("MVRs/TestSetMVR/TestSetGoals/QuickAdd/Filter/ShowAll")]
        internal static IFilterApplicator MVRs_TestSetMVR_TestSetGoals_QuickAdd_Filter_ShowAll(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.MVRs.TestSetMVR.TestSetGoals.QuickAdd.Filter.ShowAll(filterMeta), ModifierManager.Common.Goal.TargetedBy.Remove(filterMeta));
        }
        /// <summary>
        /// The resolver and the modifier both come from the DropDowns ScopeSchedule group, and this
        /// modifier takes filterMeta, as only Remove, CheckClosed and this one do in this part.
        /// </summary>
        [ApplicatorName("DropDowns/ScopeSchedule/ScheduleForParentScope")]
        internal static IFilterApplicator DropDowns_ScopeSchedule_ScheduleForParentScope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.ScopeSchedule.ScheduleForParentScope(filterMeta), ModifierManager.DropDowns.ScopeSchedule.ScheduleForParentScope(filterMeta));
        }
        /// <summary>
        /// The StorySuper dropdown has its own scope resolver but reuses the common Workitem Scope
        /// Include modifier.
        /// </summary>
        [ApplicatorName("DropDowns/StorySuper/Scope")]
        internal static IFilterApplicator DropDowns_StorySuper_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.StorySuper.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
    }
}
