/*
 * Builds named filter applicators for dropdowns, owner and theme queries, and the story, epic,
 * bundle and delivery relationship lists, each as a static factory tagged with ApplicatorName.
 * Most factories hand the same IFilterMeta to a ResolverManager resolver and pair it with a
 * ModifierManager modifier inside a DefaultApplicator. Theme pickers use SwitchApplicator instead,
 * passing Oid.Null.Token with a separate NotExists modifier beside the usual Include one. Defaults
 * and Filters entries use MultiApplicator to bundle several factories of this class, each called
 * with that one meta. The factories read and write no fields, and each call constructs new
 * applicator objects.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
    internal static partial class ApplicatorManager {

        /// <summary>
        /// The TestParent and TaskParent dropdown groups use the same modifier for each field:
        /// Timebox for Iteration, Parent for Theme and BaseAsset.AssetType for AssetType. They
        /// differ only in which ResolverManager.DropDowns branch supplies the value.
        /// </summary>
        [ApplicatorName("DropDowns/TestParent/Iteration")]
        internal static IFilterApplicator DropDowns_TestParent_Iteration(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.TestParent.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }
        /// <summary>
        /// The Theme resolver here is paired with Workitem.Parent, not Workitem.Theme as in the
        /// StoryMVR Theme pickers, so the two kinds of theme filter do not share a modifier.
        /// </summary>
        [ApplicatorName("DropDowns/TestParent/Theme")]
        internal static IFilterApplicator DropDowns_TestParent_Theme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.TestParent.Theme(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
        }
        [ApplicatorName("DropDowns/TestParent/AssetType")]
        internal static IFilterApplicator DropDowns_TestParent_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.TestParent.AssetType(filterMeta), ModifierManager.Common.BaseAsset.AssetType.Include());
        }
        /// <summary>
        /// Same as DropDowns/TestParent/Iteration except for the TaskParent resolver branch; the
        /// three TaskParent factories mirror the three TestParent ones field for field.
        /// </summary>
        [ApplicatorName("DropDowns/TaskParent/Iteration")]
        internal static IFilterApplicator DropDowns_TaskParent_Iteration(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.TaskParent.Iteration(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }
        [ApplicatorName("DropDowns/TaskParent/Theme")]
        internal static IFilterApplicator DropDowns_TaskParent_Theme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.TaskParent.Theme(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
        }
        [ApplicatorName("DropDowns/TaskParent/AssetType")]
        internal static IFilterApplicator DropDowns_TaskParent_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.DropDowns.TaskParent.AssetType(filterMeta), ModifierManager.Common.BaseAsset.AssetType.Include());
        }
        /// <summary>
        /// Feeds the context scope into Member.Scopes, while Theme/Query/Scope feeds the same
        /// Context.Scope resolver into Workitem.Scope.ChildrenMeAndDown. The resolved value is
        /// identical and only the modifier differs.
        /// </summary>
        [ApplicatorName("Owner/Query/Scope")]
        internal static IFilterApplicator Owner_Query_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.Scopes.Include());
        }
        /// <summary>
        /// The only factory in this file that uses the Default.Me resolver; its value goes to the
        /// nested Member.Scopes.Members modifier instead of Member.Scopes.
        /// </summary>
        [ApplicatorName("Owner/Query/Member")]
        internal static IFilterApplicator Owner_Query_Member(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Me(filterMeta), ModifierManager.Common.Member.Scopes.Members.Include());
        }
        /// <summary>
        /// Builds exactly the same resolver and modifier pair as Theme/Query/AssetState: the Closed
        /// asset state goes into AssetState.Exclude. Each factory constructs its own applicator, so
        /// editing one leaves the other unchanged.
        /// </summary>
        [ApplicatorName("Owner/Query/AssetState")]
        internal static IFilterApplicator Owner_Query_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }
        [ApplicatorName("Theme/Query/AssetState")]
        internal static IFilterApplicator Theme_Query_AssetState(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }
        [ApplicatorName("Theme/Query/Scope")]
        internal static IFilterApplicator Theme_Query_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// Shares its resolver with StoryMVR/Dependants/Assign/ThemeDropdown/Scope. This one
        /// applies plain Workitem.Scope.Include, while the dropdown variant uses
        /// Scope.ChildrenMeAndDown.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/Scope")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        /// <summary>
        /// SwitchApplicator gets its registry name first, then the resolver and the Theme Include
        /// modifier, then Oid.Null.Token paired with Theme.NotExists, and finally null. The
        /// Dependencies and AffectedByDefects Theme pickers use the same argument shape. The name
        /// string repeats the ApplicatorName attribute text, as in every named applicator in this
        /// file.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/Theme")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("StoryMVR/Dependants/Assign/Theme", ResolverManager.StoryMVR.Dependants.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        /// <summary>
        /// CheckClosed is the only modifier in this file built from filterMeta. Every other
        /// modifier is created with no arguments, so only here does the meta reach both the
        /// resolver and the modifier.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/IncludeClosed")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependants.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// Reuses the Dependants Scope resolver but widens the match with ChildrenMeAndDown for the
        /// theme dropdown.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// With no access modifier this method is private in C#, unlike its internal neighbours. In
        /// this file it is reached only through StoryMVR/Dependants/Assign/Filters.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/AssetType")]
        static IFilterApplicator StoryMVR_Dependants_Assign_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependants.Assign.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }
        /// <summary>
        /// Pairs the context asset with Story.Dependencies.Exclude, the relation
        /// StoryMVR/Dependants/Context pairs with Include. The assign picker and the list therefore
        /// apply the same relation with opposite modifiers. The names cross: Dependants screens use
        /// the Dependencies relation, and Dependencies screens use Dependants.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/StoryContext")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_StoryContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Dependencies.Exclude());
        }
        /// <summary>
        /// The C# name drops the underscore after BundleMVR that the registered name and most other
        /// factories keep; refer to it by that exact spelling. DeliveryMVRChangeSets_Context has
        /// the same shape.
        /// </summary>
        [ApplicatorName("BundleMVR/ChangeSets/Context")]
        internal static IFilterApplicator BundleMVRChangeSets_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.ChangeSet.Bundles.Include());
        }
        /// <summary>
        /// Uses the same PrimaryWorkitems.Any modifier as BundleMVR/AssociatedChangeSets. The only
        /// difference is the constant resolver: False here, True there. The resolved value fed to
        /// Any is all that distinguishes the two.
        /// </summary>
        [ApplicatorName("BundleMVR/RogueChangeSets")]
        internal static IFilterApplicator BundleMVR_RogueChangeSets(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.False(filterMeta), ModifierManager.Common.ChangeSet.PrimaryWorkitems.Any());
        }
        [ApplicatorName("BundleMVR/AssociatedChangeSets")]
        internal static IFilterApplicator BundleMVR_AssociatedChangeSets(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.Common.ChangeSet.PrimaryWorkitems.Any());
        }
        /// <summary>
        /// Reaches primary workitems through ChangeSets.Bundles, a two-step path from the context
        /// bundle, whereas BundleMVR/ChangeSets/Context filters change sets through
        /// ChangeSet.Bundles directly. DeliveryMVR/PrimaryWorkitems repeats this shape with
        /// Deliveries.
        /// </summary>
        [ApplicatorName("BundleMVR/PrimaryWorkitems")]
        internal static IFilterApplicator BundleMVR_PrimaryWorkitems(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.ChangeSets.Bundles.Include());
        }
        [ApplicatorName("DeliveryMVR/ChangeSets/Context")]
        internal static IFilterApplicator DeliveryMVRChangeSets_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.ChangeSet.Deliveries.Include());
        }
        /// <summary>
        /// Uses the True resolver rather than the context asset, so Deliveries.ChangeSets.Include
        /// receives a constant value and not the current delivery.
        /// </summary>
        [ApplicatorName("DeliveryMVR/ChangeSets")]
        internal static IFilterApplicator DeliveryMVR_ChangeSets(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.True(filterMeta), ModifierManager.Common.Deliveries.ChangeSets.Include());
        }
        [ApplicatorName("DeliveryMVR/PrimaryWorkitems")]
        internal static IFilterApplicator DeliveryMVR_PrimaryWorkitems(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.PrimaryWorkitem.ChangeSets.Deliveries.Include());
        }
        /// <summary>
        /// The list-side counterpart of StoryMVR/Dependants/Assign/StoryContext: same context asset
        /// and Story.Dependencies relation, but Include instead of Exclude.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Context")]
        internal static IFilterApplicator StoryMVR_Dependants_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Dependencies.Include());
        }
        /// <summary>
        /// Bundles three applicators, each built from the same filterMeta: the story-context
        /// exclusion above, plus Common_BaseAsset_AssetState_NotClosed and
        /// Common_BaseAsset_ID_Exclude_AssetContext, other factories of this partial class. The
        /// array literal is typed IFilterApplicator[] because every element is returned as
        /// IFilterApplicator.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/Defaults")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("StoryMVR/Dependants/Assign/Defaults", new[] { StoryMVR_Dependants_Assign_StoryContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_ID_Exclude_AssetContext(filterMeta) });
        }
        /// <summary>
        /// Collects the Scope, Theme, AssetType and IncludeClosed factories for the Dependants
        /// assign picker, including the private AssetType one. A new picker filter appears in this
        /// composite only once its factory call is added to this array.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependants/Assign/Filters")]
        internal static IFilterApplicator StoryMVR_Dependants_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("StoryMVR/Dependants/Assign/Filters", new[] { StoryMVR_Dependants_Assign_Scope(filterMeta), StoryMVR_Dependants_Assign_Theme(filterMeta), StoryMVR_Dependants_Assign_AssetType(filterMeta), StoryMVR_Dependants_Assign_IncludeClosed(filterMeta) });
        }
        /// <summary>
        /// Same three-part shape as StoryMVR/Dependants/Assign/Defaults, but its context piece is
        /// StoryMVR/Dependencies/Assign/StoryContext, which excludes through Story.Dependants.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependencies/Assign/Defaults")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("StoryMVR/Dependencies/Assign/Defaults", new[] { StoryMVR_Dependencies_Assign_StoryContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_ID_Exclude_AssetContext(filterMeta) });
        }
        /// <summary>
        /// Dependencies counterpart of StoryMVR/Dependants/Assign/Filters, calling the four
        /// Dependencies factories declared just below.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependencies/Assign/Filters")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("StoryMVR/Dependencies/Assign/Filters", new[] { StoryMVR_Dependencies_Assign_Scope(filterMeta), StoryMVR_Dependencies_Assign_Theme(filterMeta), StoryMVR_Dependencies_Assign_AssetType(filterMeta), StoryMVR_Dependencies_Assign_IncludeClosed(filterMeta) });
        }
        /// <summary>
        /// From here through StoryMVR/Dependencies/Assign/AssetType, the factories mirror the
        /// Dependants set one for one. Only the ResolverManager.StoryMVR.Dependencies branch and
        /// the registered names change.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependencies/Assign/Scope")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        [ApplicatorName("StoryMVR/Dependencies/Assign/Theme")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("StoryMVR/Dependencies/Assign/Theme", ResolverManager.StoryMVR.Dependencies.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        [ApplicatorName("StoryMVR/Dependencies/Assign/IncludeClosed")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependencies.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        [ApplicatorName("StoryMVR/Dependencies/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// Private by default, like its Dependants twin, and reached in this file only through
        /// StoryMVR/Dependencies/Assign/Filters.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependencies/Assign/AssetType")]
        static IFilterApplicator StoryMVR_Dependencies_Assign_AssetType(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.Dependencies.Assign.AssetType(filterMeta), ModifierManager.Common.PrimaryWorkitem.AssetType.Clear.Include());
        }
        /// <summary>
        /// Excludes through Story.Dependants, the relation StoryMVR/Dependencies/Context includes,
        /// keeping the crossed pairing used by the Dependants screens.
        /// </summary>
        [ApplicatorName("StoryMVR/Dependencies/Assign/StoryContext")]
        internal static IFilterApplicator StoryMVR_Dependencies_Assign_StoryContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Dependants.Exclude());
        }
        [ApplicatorName("StoryMVR/Dependencies/Context")]
        internal static IFilterApplicator StoryMVR_Dependencies_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Dependants.Include());
        }
        /// <summary>
        /// Filters the context story through Story.SplitFromStory. EpicMVR/SplitToEpics/Context
        /// follows the same pattern with Epic.SplitFromEpic.
        /// </summary>
        [ApplicatorName("StoryMVR/SplitToStories/Context")]
        internal static IFilterApplicator StoryMVR_SplitToStories_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.SplitFromStory.Include());
        }
        /// <summary>
        /// The AffectedByDefects group repeats the Scope, Theme, IncludeClosed and
        /// ThemeDropdown/Scope pattern of the story pickers. Its values come from the
        /// ResolverManager.StoryMVR.AffectedByDefects.Assign branch.
        /// </summary>
        [ApplicatorName("StoryMVR/AffectedByDefects/Assign/Scope")]
        internal static IFilterApplicator StoryMVR_AffectedByDefects_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.AffectedByDefects.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }
        [ApplicatorName("StoryMVR/AffectedByDefects/Assign/Theme")]
        internal static IFilterApplicator StoryMVR_AffectedByDefects_Assign_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("StoryMVR/AffectedByDefects/Assign/Theme", ResolverManager.StoryMVR.AffectedByDefects.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
        }
        [ApplicatorName("StoryMVR/AffectedByDefects/Assign/IncludeClosed")]
        internal static IFilterApplicator StoryMVR_AffectedByDefects_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.AffectedByDefects.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        [ApplicatorName("StoryMVR/AffectedByDefects/Assign/ThemeDropdown/Scope")]
        internal static IFilterApplicator StoryMVR_AffectedByDefects_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.StoryMVR.AffectedByDefects.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }
        /// <summary>
        /// EpicMVR/SubPrimaryWorkitems/Context and EpicMVR/SubEpics/Context build identical
        /// applicators, the context asset into Workitem.Super.Include, and differ only in their
        /// registered names.
        /// </summary>
        [ApplicatorName("EpicMVR/SubPrimaryWorkitems/Context")]
        internal static IFilterApplicator EpicMVR_SubPrimaryWorkitems_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Super.Include());
        }
        [ApplicatorName("EpicMVR/SubEpics/Context")]
        internal static IFilterApplicator EpicMVR_SubEpics_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Workitem.Super.Include());
        }
        /// <summary>
        /// Filters requests through Request.SpurredBy against the context asset.
        /// </summary>
        [ApplicatorName("EpicMVR/SpurredRequests/Context")]
        internal static IFilterApplicator EpicMVR_SpurredRequests_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Request.SpurredBy.Include());
        }
        /// <summary>
        /// Epic assign pickers match scope with ParentMeAndUp, where the story pickers use plain
        /// Scope.Include and their theme dropdowns ChildrenMeAndDown.
        /// EpicMVR/Dependencies/Assign/Scope uses the same modifier.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependants/Assign/Scope")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependants.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ParentMeAndUp.Include());
        }
        /// <summary>
        /// A plain DefaultApplicator over StrategicThemes.Clear, so this picker has no
        /// SwitchApplicator and no Oid.Null.Token branch like the story Theme pickers.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependants/Assign/StrategicTheme")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_StrategicTheme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependants.Assign.StrategicTheme(filterMeta), ModifierManager.Common.Epic.StrategicThemes.Clear.Include());
        }
        [ApplicatorName("EpicMVR/Dependants/Assign/Category")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_Category(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependants.Assign.Category(filterMeta), ModifierManager.Common.Epic.Category.Include());
        }
        [ApplicatorName("EpicMVR/Dependants/Assign/IncludeClosed")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependants.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// Pairs the context asset with Epic.Dependencies.Exclude, the relation
        /// EpicMVR/Dependants/Context includes. This is the same crossed Dependants and
        /// Dependencies naming used for stories.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependants/Assign/EpicContext")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_EpicContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.Dependencies.Exclude());
        }
        [ApplicatorName("EpicMVR/Dependants/Context")]
        internal static IFilterApplicator EpicMVR_Dependants_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.Dependencies.Include());
        }
        /// <summary>
        /// Same three-part shape as the story Defaults, reusing the two shared Common_BaseAsset
        /// factories with the epic-context exclusion first.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependants/Assign/Defaults")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("EpicMVR/Dependants/Assign/Defaults", new[] { EpicMVR_Dependants_Assign_EpicContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_ID_Exclude_AssetContext(filterMeta) });
        }
        /// <summary>
        /// All four factories called here are internal, unlike the story Filters composites, which
        /// include a private AssetType factory.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependants/Assign/Filters")]
        internal static IFilterApplicator EpicMVR_Dependants_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("EpicMVR/Dependants/Assign/Filters", new[] { EpicMVR_Dependants_Assign_Scope(filterMeta), EpicMVR_Dependants_Assign_StrategicTheme(filterMeta), EpicMVR_Dependants_Assign_Category(filterMeta), EpicMVR_Dependants_Assign_IncludeClosed(filterMeta) });
        }
        /// <summary>
        /// Mirrors EpicMVR/Dependants/Assign/Defaults, with EpicMVR/Dependencies/Assign/EpicContext
        /// as its context piece.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependencies/Assign/Defaults")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("EpicMVR/Dependencies/Assign/Defaults", new[] { EpicMVR_Dependencies_Assign_EpicContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_ID_Exclude_AssetContext(filterMeta) });
        }
        [ApplicatorName("EpicMVR/Dependencies/Assign/Filters")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("EpicMVR/Dependencies/Assign/Filters", new[] { EpicMVR_Dependencies_Assign_Scope(filterMeta), EpicMVR_Dependencies_Assign_StrategicTheme(filterMeta), EpicMVR_Dependencies_Assign_Category(filterMeta), EpicMVR_Dependencies_Assign_IncludeClosed(filterMeta) });
        }
        /// <summary>
        /// From here through EpicMVR/Dependencies/Assign/IncludeClosed, the factories mirror the
        /// Dependants ones with the ResolverManager.EpicMVR.Dependencies resolver branch.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependencies/Assign/Scope")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependencies.Assign.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ParentMeAndUp.Include());
        }
        [ApplicatorName("EpicMVR/Dependencies/Assign/StrategicTheme")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_StrategicTheme(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependencies.Assign.StrategicTheme(filterMeta), ModifierManager.Common.Epic.StrategicThemes.Clear.Include());
        }
        [ApplicatorName("EpicMVR/Dependencies/Assign/Category")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_Category(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependencies.Assign.Category(filterMeta), ModifierManager.Common.Epic.Category.Include());
        }
        [ApplicatorName("EpicMVR/Dependencies/Assign/IncludeClosed")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.EpicMVR.Dependencies.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }
        /// <summary>
        /// Excludes through Epic.Dependants, which EpicMVR/Dependencies/Context applies with
        /// Include.
        /// </summary>
        [ApplicatorName("EpicMVR/Dependencies/Assign/EpicContext")]
        internal static IFilterApplicator EpicMVR_Dependencies_Assign_EpicContext(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.Dependants.Exclude());
        }
        [ApplicatorName("EpicMVR/Dependencies/Context")]
        internal static IFilterApplicator EpicMVR_Dependencies_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.Dependants.Include());
        }
        /// <summary>
        /// Epic counterpart of StoryMVR/SplitToStories/Context, using Epic.SplitFromEpic.
        /// </summary>
        [ApplicatorName("EpicMVR/SplitToEpics/Context")]
        internal static IFilterApplicator EpicMVR_SplitToEpics_Context(IFilterMeta filterMeta) {
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.SplitFromEpic.Include());
        }
    }
}
