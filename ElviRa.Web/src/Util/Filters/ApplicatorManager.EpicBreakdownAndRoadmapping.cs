/*
 * Maps filter path strings, each set by an ApplicatorName attribute, to factory methods that build
 * filter applicators. Each method passes the incoming IFilterMeta to a ResolverManager factory and
 * pairs the resulting resolver with a ModifierManager modifier, wrapped in a new DefaultApplicator
 * or SwitchApplicator. The class has no fields and each call returns a fresh object, so the
 * methods do not depend on one another or on the order in which they are called. The Switch
 * variants also take a name string, the Oid null token and a second, NotExists modifier.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ApplicatorManager
    {
        /// <summary>
        /// Four methods here pair the ResolverManager.Default.AssetState.Closed resolver with the
        /// BaseAsset AssetState Exclude modifier: this one and the EpicBreakdownList Owner,
        /// Roadmapping Team and TeamForecast Team AssetState entries. Each builds its own
        /// applicator, so a change to one of them does not reach the other three.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Theme/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The Default.Context.Scope resolver is also used by the Owner/Scope entry further down.
        /// There it is paired with Member.WorksOn, while here it feeds the Workitem Scope
        /// ChildrenMeAndDown Include modifier, so one scope resolution drives two different
        /// modifiers.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Theme/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Status")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Status(IFilterMeta filterMeta)
        {
            // Unlike the other DefaultApplicator calls, this one passes a third, dotted string
            // argument next to the resolver and the EpicBreakdown Status Include modifier. The
            // EpicBreakdownListNew Status entry reuses the same resolver factory without this
            // argument.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Status(filterMeta),
                ModifierManager.EpicBreakdown.Status.Include(), "Epic.Status");
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Epic")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Epic(IFilterMeta filterMeta)
        {
            // The SwitchApplicator arguments run in this order: the path string, the resolver, the
            // Include modifier, ElviRa.Oid.Null.Token, the Workitem Epics NotExists modifier, and
            // a trailing string that is null here. Both modifiers come from the Workitem Epics
            // branch.
            return new SwitchApplicator(
                "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Epic",
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(),
                ElviRa.Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists(),
                null);
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner(IFilterMeta filterMeta)
        {
            // The trailing argument here is "Epic.Owners". The matching Epic and StrategicTheme
            // switches pass null instead. The Include modifier comes from the Epic Owners Clear
            // branch, while the NotExists modifier comes from the Workitem Owners branch.
            return new SwitchApplicator(
                "Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner",
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Owner(filterMeta),
                ModifierManager.Common.Epic.Owners.Clear.Include(),
                ElviRa.Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists(),
                "Epic.Owners");
        }

        /// <summary>
        /// This is the same switch shape as the Epic entry. The null token sits between the Epic
        /// StrategicThemes Clear Include modifier and the StrategicThemes NotExists modifier, and
        /// the trailing argument is null.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/StrategicTheme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_StrategicTheme(IFilterMeta filterMeta)
        {
            return new SwitchApplicator(
                "Planning/WorkitemPlanning/EpicBreakdownList/Filter/StrategicTheme",
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.StrategicTheme(filterMeta),
                ModifierManager.Common.Epic.StrategicThemes.Clear.Include(),
                ElviRa.Oid.Null.Token,
                ModifierManager.Common.Epic.StrategicThemes.NotExists(),
                null);
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownNewList/Filter/StrategicTheme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_StrategicTheme(IFilterMeta filterMeta)
        {
            // It uses the same StrategicTheme resolver factory as the switch above, but wraps it
            // in a plain DefaultApplicator with the Context StrategicTheme modifier, so no
            // null-token branch is supplied. All the new-list entries draw their resolvers from
            // ResolverManager...EpicBreakdownList.Filter, so a change to one of those factories
            // affects both the old and the new list applicators.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.StrategicTheme(filterMeta),
                ModifierManager.Common.Context.StrategicTheme());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownNewList/Filter/StrategicTheme_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta)
        {
            // The unassigned variant has its own resolver, StrategicThemeUnassigned, paired with
            // the Count form of the Context modifier. Owner_Unassigned follows the same pairing
            // with OwnersCount.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.StrategicThemeUnassigned(filterMeta),
                ModifierManager.Common.Context.StrategicThemeCount());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Status")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Status(IFilterMeta filterMeta)
        {
            // It shares the Status resolver with the EpicBreakdownList Status entry above. It
            // swaps that entry's EpicBreakdown Include modifier and dotted third argument for
            // Context.Status alone.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Status(filterMeta),
                ModifierManager.Common.Context.Status());
        }

        /// <summary>
        /// Declared private, so direct calls compile only inside ApplicatorManager. It still
        /// carries an ApplicatorName path like the internal entries.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Category")]
        private static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Category(filterMeta),
                ModifierManager.Common.Context.Category());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Owner(IFilterMeta filterMeta)
        {
            // It reuses the Owner resolver factory that also feeds the EpicBreakdownList Owner
            // switch. Here it pairs that resolver with the EpicList Owners Context modifier, which
            // the Roadmapping and TeamForecast Owner entries use as well.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Owner(filterMeta),
                ModifierManager.EpicList.Owners.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Owner_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Owner_Unassigned(IFilterMeta filterMeta)
        {
            // Unassigned owners use a separate OwnerUnassigned resolver together with the
            // OwnersCount modifier rather than the Owners Context modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.OwnerUnassigned(filterMeta),
                ModifierManager.Common.Context.OwnersCount());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Epic_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Epic_Unassigned(IFilterMeta filterMeta)
        {
            // The EpicUnassigned resolver is paired with Context.EpicUnassigned. The Roadmapping
            // and TeamForecast Epic_Unassigned entries use the same modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.EpicUnassigned(filterMeta),
                ModifierManager.Common.Context.EpicUnassigned());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Epic")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Epic(IFilterMeta filterMeta)
        {
            // Unlike the other Epic entries, its modifier comes from
            // NewEpicTreeFiltersModifiers.Epics rather than from the Common.Context group. The
            // resolver is the same Epic factory that the EpicBreakdownList Epic switch uses.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Epic(filterMeta),
                ModifierManager.NewEpicTreeFiltersModifiers.Epics.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/EpicRoot")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_EpicRoot(IFilterMeta filterMeta)
        {
            // This path has no New segment, yet the method is built like the new-list entries: a
            // DefaultApplicator with the Common.Context EpicRoot modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.EpicRoot(filterMeta),
                ModifierManager.Common.Context.EpicRoot());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/EpicRoot_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta)
        {
            // The root-level unassigned case pairs EpicRootUnassigned with
            // Context.EpicRootUnassigned, mirroring the Epic_Unassigned entry.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.EpicRootUnassigned(filterMeta),
                ModifierManager.Common.Context.EpicRootUnassigned());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/TaggedWith")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_TaggedWith(IFilterMeta filterMeta)
        {
            // The TaggedWith modifier comes from the same NewEpicTreeFiltersModifiers group as the
            // new-list Epic entry.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.TaggedWith(filterMeta),
                ModifierManager.NewEpicTreeFiltersModifiers.TaggedWith.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/Team")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_Team(IFilterMeta filterMeta)
        {
            // EpicList.Team.Context is shared with the Roadmapping and TeamForecast Team entries.
            // Only the resolver factory differs between the three.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Team(filterMeta),
                ModifierManager.EpicList.Team.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/TargetTeam")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_TargetTeam(IFilterMeta filterMeta)
        {
            // The target team uses its own TargetTeam resolver together with Context.TargetTeam.
            // The same pairing appears under Roadmapping and TeamForecast.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.TargetTeam(filterMeta),
                ModifierManager.Common.Context.TargetTeam());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownListNew/Filter/BacklogTeam")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownListNew_Filter_BacklogTeam(IFilterMeta filterMeta)
        {
            // It is the only new-list entry built as a SwitchApplicator. The Include and NotExists
            // modifiers both come from EpicBreakdown.BacklogTeam, with the null token between them
            // and a null trailing argument.
            return new SwitchApplicator(
                "Planning/WorkitemPlanning/EpicBreakdownList/Filter/BacklogTeam",
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.BacklogTeam(filterMeta),
                ModifierManager.EpicBreakdown.BacklogTeam.Include(),
                ElviRa.Oid.Null.Token,
                ModifierManager.EpicBreakdown.BacklogTeam.NotExists(),
                null);
        }

        /// <summary>
        /// Also private. It uses the same Category resolver as the EpicBreakdownListNew Category
        /// entry, but with the EpicBreakdown Category Include modifier instead of Context.Category.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Category")]
        private static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Category(filterMeta),
                ModifierManager.EpicBreakdown.Category.Include());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner_AssetState(IFilterMeta filterMeta)
        {
            // The owner picker's asset-state entry repeats the closed-state exclusion pairing from
            // the Theme/AssetState entry at the top.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Owner/Scope")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Owner_Scope(IFilterMeta filterMeta)
        {
            // The Default.Context.Scope resolver is paired here with Member.WorksOn Include rather
            // than the Workitem scope modifier used for the Theme/Scope entry.
            return new DefaultApplicator(
                ResolverManager.Default.Context.Scope(filterMeta),
                ModifierManager.Common.Member.WorksOn.Include());
        }

        /// <summary>
        /// The Roadmapping entries take their resolvers from ResolverManager...Roadmapping.Filter,
        /// except AssetState, which uses Roadmapping.Default. Most of their modifiers are the
        /// Common.Context ones shared with the other lists.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Category")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Category(filterMeta),
                ModifierManager.Common.Context.Category());
        }
        
        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Status")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Status(IFilterMeta filterMeta)
        {
            // Context.Status is the same modifier that the new-list and TeamForecast Status
            // entries use. Only the resolver is specific to Roadmapping.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Status(filterMeta),
                ModifierManager.Common.Context.Status());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Team")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Team(IFilterMeta filterMeta)
        {
            // This is the same EpicList.Team.Context modifier as the new list's Team entry, fed by
            // the Roadmapping Team resolver.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Team(filterMeta), 
                ModifierManager.EpicList.Team.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/TargetTeam")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_TargetTeam(IFilterMeta filterMeta)
        {
            // The Roadmapping TargetTeam resolver is paired with Context.TargetTeam.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.TargetTeam(filterMeta),
                ModifierManager.Common.Context.TargetTeam());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Team/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Team_AssetState(IFilterMeta filterMeta)
        {
            // The team picker's asset-state entry reuses the Default closed resolver, not a
            // Roadmapping one, so it behaves like the other three Closed and Exclude entries.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Epic")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Epic(IFilterMeta filterMeta)
        {
            // Epic uses Context.Epic here. The new list uses the NewEpicTreeFiltersModifiers Epics
            // modifier for the same concept.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Epic(filterMeta),
                ModifierManager.Common.Context.Epic());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Epic_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Epic_Unassigned(IFilterMeta filterMeta)
        {
            // The Roadmapping EpicUnassigned resolver is paired with Context.EpicUnassigned.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.EpicUnassigned(filterMeta),
                ModifierManager.Common.Context.EpicUnassigned());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_EpicRoot(IFilterMeta filterMeta)
        {
            // The Roadmapping EpicRoot resolver is paired with Context.EpicRoot, the same modifier
            // as the EpicBreakdownList EpicRoot entry.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.EpicRoot(filterMeta),
                ModifierManager.Common.Context.EpicRoot());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/EpicRoot_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta)
        {
            // The Roadmapping EpicRootUnassigned resolver is paired with
            // Context.EpicRootUnassigned.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.EpicRootUnassigned(filterMeta),
                ModifierManager.Common.Context.EpicRootUnassigned());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Owner(IFilterMeta filterMeta)
        {
            // The Roadmapping Owner resolver is paired with the shared EpicList Owners Context
            // modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.Owner(filterMeta),
                ModifierManager.EpicList.Owners.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/Owner_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_Owner_Unassigned(IFilterMeta filterMeta)
        {
            // The Roadmapping OwnerUnassigned resolver is paired with Context.OwnersCount,
            // following the Count pattern of the unassigned variants.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.OwnerUnassigned(filterMeta),
                ModifierManager.Common.Context.OwnersCount());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_StrategicTheme(IFilterMeta filterMeta)
        {
            // The Roadmapping StrategicTheme resolver is paired with Context.StrategicTheme.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.StrategicTheme(filterMeta),
                ModifierManager.Common.Context.StrategicTheme());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicTheme_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_StrategicTheme_Unassigned(IFilterMeta filterMeta)
        {
            // The Roadmapping StrategicThemeUnassigned resolver is paired with
            // Context.StrategicThemeCount.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.StrategicThemeUnassigned(filterMeta),
                ModifierManager.Common.Context.StrategicThemeCount());
        }

        /// <summary>
        /// The theme-level pair, this entry and its _Unassigned twin, appears only under
        /// Roadmapping. It follows the same split: a level resolver with StrategicThemesLevel, and
        /// an unassigned resolver with StrategicThemesLevelCount.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_StrategicThemesLevel(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.StrategicThemesLevel(filterMeta),
                ModifierManager.Common.Context.StrategicThemesLevel());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/StrategicThemesLevel_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_StrategicThemesLevel_Unassigned(IFilterMeta filterMeta)
        {
            // This is the unassigned form of the level filter, paired with the Count modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.StrategicThemesLevelUnassigned(filterMeta),
                ModifierManager.Common.Context.StrategicThemesLevelCount());
        }
        
        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/ShowClosed")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_ShowClosed(IFilterMeta filterMeta)
        {
            // Unlike most entries, the modifier factory also receives filterMeta.
            // EpicList.AssetStateClosed is therefore built from the same metadata as the
            // ShowClosed resolver rather than being fixed.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.ShowClosed(filterMeta),
                ModifierManager.EpicList.AssetStateClosed(filterMeta));
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/TrackedOnly")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_TrackedOnly(IFilterMeta filterMeta)
        {
            // The modifier comes from ModifierManager.Null() instead of a filter-specific factory,
            // so the TrackedOnly resolver is the only part of this applicator tied to this filter.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.TrackedOnly(filterMeta),
                ModifierManager.Null());
        }

        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/EffectiveAssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_EffectiveAssetState(IFilterMeta filterMeta)
        {
            // The Roadmapping EffectiveAssetState resolver is paired with
            // Context.EffectiveAssetState.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Filter.EffectiveAssetState(filterMeta),
                ModifierManager.Common.Context.EffectiveAssetState());
        }
        
        [ApplicatorName("Planning/WorkitemPlanning/Roadmapping/Filter/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_Roadmapping_Filter_AssetState(IFilterMeta filterMeta)
        {
            // The resolver comes from Roadmapping.Default rather than Roadmapping.Filter. As with
            // ShowClosed, the EpicList DefaultAssetState modifier is also given filterMeta.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.Roadmapping.Default.AssetState(filterMeta),
                ModifierManager.EpicList.DefaultAssetState(filterMeta));
        }
        
        /// <summary>
        /// The TeamForecast entries cover the Roadmapping paths from Category through
        /// StrategicTheme and use the same modifier for each. Only the resolvers, taken from
        /// TeamForecast.Filter, are specific to them.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Category")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Category(filterMeta),
                ModifierManager.Common.Context.Category());
        }
        
        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Status")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Status(IFilterMeta filterMeta)
        {
            // The TeamForecast Status resolver is paired with the shared Context.Status modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Status(filterMeta),
                ModifierManager.Common.Context.Status());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Team")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Team(IFilterMeta filterMeta)
        {
            // The TeamForecast Team resolver is paired with EpicList.Team.Context.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Team(filterMeta), 
                ModifierManager.EpicList.Team.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/TargetTeam")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_TargetTeam(IFilterMeta filterMeta)
        {
            // The TeamForecast TargetTeam resolver is paired with Context.TargetTeam.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.TargetTeam(filterMeta),
                ModifierManager.Common.Context.TargetTeam());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Team/AssetState")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Team_AssetState(IFilterMeta filterMeta)
        {
            // The closed-state exclusion here again uses ResolverManager.Default, not a
            // TeamForecast resolver.
            return new DefaultApplicator(
                ResolverManager.Default.AssetState.Closed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Epic")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Epic(IFilterMeta filterMeta)
        {
            // The TeamForecast Epic resolver is paired with Context.Epic, as in Roadmapping.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Epic(filterMeta),
                ModifierManager.Common.Context.Epic());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Epic_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Epic_Unassigned(IFilterMeta filterMeta)
        {
            // The TeamForecast EpicUnassigned resolver is paired with Context.EpicUnassigned.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.EpicUnassigned(filterMeta),
                ModifierManager.Common.Context.EpicUnassigned());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_EpicRoot(IFilterMeta filterMeta)
        {
            // The TeamForecast EpicRoot resolver is paired with Context.EpicRoot.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.EpicRoot(filterMeta),
                ModifierManager.Common.Context.EpicRoot());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/EpicRoot_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_EpicRoot_Unassigned(IFilterMeta filterMeta)
        {
            // The TeamForecast EpicRootUnassigned resolver is paired with
            // Context.EpicRootUnassigned.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.EpicRootUnassigned(filterMeta),
                ModifierManager.Common.Context.EpicRootUnassigned());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Owner(IFilterMeta filterMeta)
        {
            // The TeamForecast Owner resolver is paired with the EpicList Owners Context modifier.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.Owner(filterMeta),
                ModifierManager.EpicList.Owners.Context());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/Owner_Unassigned")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_Owner_Unassigned(IFilterMeta filterMeta)
        {
            // The TeamForecast OwnerUnassigned resolver is paired with Context.OwnersCount.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.OwnerUnassigned(filterMeta),
                ModifierManager.Common.Context.OwnersCount());
        }

        [ApplicatorName("Planning/WorkitemPlanning/TeamForecast/Filter/StrategicTheme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TeamForecast_Filter_StrategicTheme(IFilterMeta filterMeta)
        {
            // The TeamForecast StrategicTheme resolver is paired with Context.StrategicTheme. No
            // unassigned or level variant follows it under TeamForecast.
            return new DefaultApplicator(
                ResolverManager.Planning.WorkitemPlanning.TeamForecast.Filter.StrategicTheme(filterMeta),
                ModifierManager.Common.Context.StrategicTheme());
        }
    }
}
