/*
 * Builds the filter applicators for the list search popups. Each static method carries an
 * ApplicatorName path and, given an IFilterMeta, returns a new DefaultApplicator that pairs a
 * resolver from ResolverManager with a modifier from ModifierManager. The resolver is always built
 * from the incoming filterMeta. Among the modifiers only CheckClosed also receives filterMeta;
 * every Include or Exclude modifier here is built without arguments. The methods read no fields
 * and share nothing but the two managers, so calling one never depends on having called another.
 * Each attribute path repeats its method name with slashes in place of underscores, and regions
 * group the methods by asset type.
 */
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters;

namespace ElviRa.Web.Util.Filters
{
    internal static partial class ApplicatorManager
    {
        #region Lists

        #region Lists/Popups/Search

        #region Lists/Popups/Search/Common

        #region Lists/Popups/Search/Common/Filter

        /// <summary>
        /// The closed-state applicator for the Common group pairs the Common IncludeClosed resolver
        /// with CheckClosed. CheckClosed is handed filterMeta, so it can depend on the metadata and
        /// not only on the resolved value. The per-asset Closed applicators further down use their
        /// own resolvers but the same CheckClosed call.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Common/Filter/IncludeClosed")]
        internal static IFilterApplicator Lists_Popups_Search_Common_Filter_IncludeClosed(IFilterMeta filterMeta)
        {
            // Traced for any filterMeta m, the result is DefaultApplicator(IncludeClosed(m),
            // CheckClosed(m)). m reaches both halves, whereas in most methods below it reaches
            // only the resolver.
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Common.Filter.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/AllItems

        #region Lists/Popups/Search/AllItems/Filter

        /// <summary>
        /// The tag filter for the all-items popup feeds the AllItems Tags resolver to the BaseAsset
        /// TaggedWith modifier. This is the only use of TaggedWith among these methods.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/AllItems/Filter/Tags")]
        internal static IFilterApplicator Lists_Popups_Search_AllItems_Filter_Tags(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.AllItems.Filter.Tags(filterMeta), ModifierManager.Common.BaseAsset.TaggedWith.Include());
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/Epic

        #region Lists/Popups/Search/Epic/Filter

        /// <summary>
        /// The Epic scope value goes to the Workitem-level Scope modifier. The Story, Defect,
        /// TestSet, Task and Test scope applicators use that same Workitem.Scope.Include call, each
        /// with its own resolver.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Epic/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Epic_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Epic.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// Epic status and priority use Epic-specific modifiers. The Story, Defect and TestSet
        /// status and priority applicators go through PrimaryWorkitem modifiers instead.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Epic/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_Epic_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Epic.Filter.Status(filterMeta), ModifierManager.Common.Epic.Status.Include());
        }

        [ApplicatorName("Lists/Popups/Search/Epic/Filter/Priority")]
        internal static IFilterApplicator Lists_Popups_Search_Epic_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Epic.Filter.Priority(filterMeta), ModifierManager.Common.Epic.Priority.Include());
        }

        /// <summary>
        /// This reuses the Epic Scope resolver that the Scope applicator above uses, but routes the
        /// value to SelectedInSchemes.Scopes rather than Workitem.Scope. One resolved scope
        /// therefore drives two different conditions under two registered paths, and changing that
        /// resolver changes both.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Epic/Filter/EpicStatus/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Epic_Filter_EpicStatus_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Epic.Filter.Scope(filterMeta),
                                         ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/Story

        #region Lists/Popups/Search/Story/Default

        /// <summary>
        /// The Default region uses the shared ResolverManager.Default.AssetState.Dead resolver
        /// rather than a Story one, paired with an Exclude modifier instead of Include. The same
        /// Dead/Exclude body appears unchanged for Defect, Task and Test.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Default/DeadAssetState")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            // Neither argument mentions Story, so this applicator is built exactly like the
            // Defect, Task and Test DeadAssetState ones. Only the attribute path tells them apart.
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        #endregion

        #region Lists/Popups/Search/Story/Filter

        /// <summary>
        /// The Story filters pair Story resolvers with Workitem modifiers for scope, timebox, team
        /// and parent. Status and priority go through PrimaryWorkitem modifiers.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The timebox value goes to Workitem.Timebox, the same modifier the Defect, TestSet, Task
        /// and Test timebox applicators use.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Timebox")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// Although its path sits under Timebox, this takes its value from the Story Scope
        /// resolver, not the Timebox one, and hands it to Timebox.Schedule.ScheduledScopes. Editing
        /// the Story Scope resolver changes this applicator as well as the plain Scope one.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Timebox/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Timebox_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Scope(filterMeta),
                                         ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        /// <summary>
        /// The team value goes to the shared Workitem.Team modifier, which Defect, TestSet, Task
        /// and Test team applicators also use.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// The resolved theme is passed to the Workitem Parent modifier; no theme-named modifier is
        /// used. The Defect and TestSet Theme applicators do the same.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Theme")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Theme(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
        }

        /// <summary>
        /// Story status uses PrimaryWorkitem.Status, which it shares with Defect and TestSet, while
        /// Task, Test, Epic and RegressionTest each use their own status modifier.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// This pairs the Story Closed resolver with CheckClosed(filterMeta). filterMeta therefore
        /// reaches both the resolver and the modifier, as in the Common IncludeClosed applicator.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Closed")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Closed(IFilterMeta filterMeta)
        {
            // The resolver and modifier are both built from the same filterMeta instance, so each
            // call sees one consistent set of metadata.
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// As with the Epic version, this reuses the Story Scope resolver and sends its value to
        /// List.SelectedInSchemes.Scopes. Story therefore has three applicators built from the
        /// Scope resolver: Scope, Timebox/Scopes and this one.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/StoryStatus/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_StoryStatus_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Scope(filterMeta), 
                ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// Priority goes through PrimaryWorkitem.Priority, the modifier shared with Defect and
        /// TestSet. Epic, Request and Issue have their own priority modifiers.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Story/Filter/Priority")]
        internal static IFilterApplicator Lists_Popups_Search_Story_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Story.Filter.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/Defect

        #region Lists/Popups/Search/Defect/Default

        /// <summary>
        /// The body is identical to the Story DeadAssetState applicator: the shared Dead resolver
        /// with an Exclude modifier. No Defect-specific resolver is involved.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Default/DeadAssetState")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        #endregion

        #region Lists/Popups/Search/Defect/Filter

        /// <summary>
        /// The Defect filters match the Story filters one for one, with only the resolvers switched
        /// to ResolverManager.Lists.Popups.Search.Defect. Every modifier call is the same as its
        /// Story counterpart.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The Defect timebox value goes to the shared Workitem.Timebox modifier.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Timebox")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// This takes the Defect Scope resolver, not the Timebox one, and passes its value to
        /// ScheduledScopes. That matches the Story Timebox/Scopes applicator.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Timebox/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Timebox_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Scope(filterMeta),
                                         ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        /// <summary>
        /// The Defect team value goes to Workitem.Team.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// The Defect theme value is passed to Workitem.Parent, as for Story.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Theme")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Theme(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
        }

        /// <summary>
        /// Defect status uses PrimaryWorkitem.Status, the same modifier as Story.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// The Defect Closed resolver is paired with CheckClosed(filterMeta), so the metadata
        /// reaches both halves.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Closed")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        /// <summary>
        /// Like the Story version, this sends the Defect Scope value to SelectedInSchemes.Scopes,
        /// and its path keeps the StoryStatus segment. The method name carries the same segment.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/StoryStatus/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_StoryStatus_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Scope(filterMeta), 
                ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// Defect priority goes through PrimaryWorkitem.Priority, as for Story.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Defect/Filter/Priority")]
        internal static IFilterApplicator Lists_Popups_Search_Defect_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Defect.Filter.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/TestSet

        #region Lists/Popups/Search/TestSet/Filter

        /// <summary>
        /// The TestSet filters reuse the Story pattern with TestSet resolvers: Workitem modifiers
        /// for scope, timebox, team and parent, and PrimaryWorkitem modifiers for status and
        /// priority. Here the Closed applicator comes last.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The TestSet timebox value goes to Workitem.Timebox.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Timebox")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// The TestSet Scope resolver feeds ScheduledScopes, as in the Story and Defect
        /// Timebox/Scopes applicators.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Timebox/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Timebox_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Scope(filterMeta),
                                         ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        /// <summary>
        /// The TestSet team value goes to Workitem.Team.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// The TestSet theme value is passed to Workitem.Parent.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Theme")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Theme(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Parent.Include());
        }

        /// <summary>
        /// TestSet status goes through PrimaryWorkitem.Status.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        /// <summary>
        /// The path keeps the StoryStatus segment, while the resolver is the TestSet Scope one and
        /// the modifier is SelectedInSchemes.Scopes.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/StoryStatus/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_StoryStatus_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Scope(filterMeta), 
                ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        /// <summary>
        /// TestSet priority goes through PrimaryWorkitem.Priority.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Priority")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Priority(filterMeta), ModifierManager.Common.PrimaryWorkitem.Priority.Include());
        }

        /// <summary>
        /// The TestSet Closed resolver is paired with CheckClosed(filterMeta).
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/TestSet/Filter/Closed")]
        internal static IFilterApplicator Lists_Popups_Search_TestSet_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.TestSet.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/Task

        #region Lists/Popups/Search/Task/Default

        /// <summary>
        /// Task's Default applicator has the same shared Dead resolver and Exclude modifier as the
        /// Story, Defect and Test ones.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Default/DeadAssetState")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        #endregion

        #region Lists/Popups/Search/Task/Filter

        /// <summary>
        /// Task filters use Workitem modifiers for scope, timebox and team, like the
        /// PrimaryWorkitem-based types. Status is the exception.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Task.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The Task timebox value goes to Workitem.Timebox.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Filter/Timebox")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Task.Filter.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// The Task Scope resolver feeds ScheduledScopes, following the same Timebox/Scopes
        /// pattern.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Filter/Timebox/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Filter_Timebox_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Task.Filter.Scope(filterMeta),
                                         ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        /// <summary>
        /// The Task team value goes to Workitem.Team.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Task.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// Task status is applied through Task.Status rather than PrimaryWorkitem.Status. The Task
        /// status resolver must produce values that modifier accepts.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Task.Filter.Status(filterMeta), ModifierManager.Common.Task.Status.Include());
        }

        /// <summary>
        /// The Task Closed resolver is paired with CheckClosed(filterMeta).
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Task/Filter/Closed")]
        internal static IFilterApplicator Lists_Popups_Search_Task_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Task.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/Test

        #region Lists/Popups/Search/Test/Default

        /// <summary>
        /// Test's Default applicator repeats the shared Dead resolver with the Exclude modifier.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Default/DeadAssetState")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Default_DeadAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        #endregion

        #region Lists/Popups/Search/Test/Filter

        /// <summary>
        /// Test filters follow the Task layout: Workitem modifiers for scope, timebox and team, and
        /// a Test-specific status modifier.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Test.Filter.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        /// <summary>
        /// The Test timebox value goes to Workitem.Timebox.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Filter/Timebox")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Filter_Timebox(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Test.Filter.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        /// <summary>
        /// The Test Scope resolver feeds ScheduledScopes.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Filter/Timebox/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Filter_Timebox_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Test.Filter.Scope(filterMeta),
                                         ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
        }

        /// <summary>
        /// The Test team value goes to Workitem.Team.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Test.Filter.Team(filterMeta), ModifierManager.Common.Workitem.Team.Include());
        }

        /// <summary>
        /// Test status goes through Test.Status, separate from both PrimaryWorkitem.Status and
        /// Task.Status.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Test.Filter.Status(filterMeta), ModifierManager.Common.Test.Status.Include());
        }

        /// <summary>
        /// The Test Closed resolver is paired with CheckClosed(filterMeta).
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Test/Filter/Closed")]
        internal static IFilterApplicator Lists_Popups_Search_Test_Filter_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Test.Filter.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/Request

        /// <summary>
        /// Request has no Filter subregion, but its attribute paths still contain the Filter
        /// segment. All three Request applicators use Request modifiers. That includes scope, which
        /// goes to Request.Scope rather than Workitem.Scope.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Request/Filter/Owner")]
        internal static IFilterApplicator Lists_Popups_Search_Request_Filter_Owner(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Request.Filter.Owner(filterMeta), ModifierManager.Common.Request.Owner.Include());
        }

        /// <summary>
        /// Request priority goes to Request.Priority, not to PrimaryWorkitem.Priority.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Request/Filter/Priority")]
        internal static IFilterApplicator Lists_Popups_Search_Request_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Request.Filter.Priority(filterMeta), ModifierManager.Common.Request.Priority.Include());
        }

        /// <summary>
        /// Request scope is applied through Request.Scope instead of the Workitem.Scope modifier
        /// used by the workitem types.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Request/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Request_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Request.Filter.Scope(filterMeta), ModifierManager.Common.Request.Scope.Include());
        }

        #endregion

        #region Lists/Popups/Search/Issue

        #region Lists/Popups/Search/Issue/Filter

        /// <summary>
        /// Issue filters use Issue modifiers for owner, team, priority and scope. The two Owner
        /// sub-paths below use shared Default resolvers instead.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Issue/Filter/Owner")]
        internal static IFilterApplicator Lists_Popups_Search_Issue_Filter_Owner(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Issue.Filter.Owner(filterMeta), ModifierManager.Common.Issue.Owner.Include());
        }

        /// <summary>
        /// Though nested under Owner, this takes ResolverManager.Default.AssetState.Closed rather
        /// than the Dead resolver the Default regions use, and pairs it with Exclude. The two
        /// shared resolvers are not interchangeable here.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Issue/Filter/Owner/AssetState")]
        internal static IFilterApplicator Lists_Popups_Search_Issue_Filter_Owner_AssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        /// <summary>
        /// The value comes from ResolverManager.Default.Context.Scope rather than an Issue
        /// resolver, and the condition is built by Member.WorksOn. This is the only use of a Member
        /// modifier in these methods.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Issue/Filter/Owner/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Issue_Filter_Owner_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Member.WorksOn.Include());
        }

        /// <summary>
        /// Issue team goes to Issue.Team, not Workitem.Team.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Issue/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_Issue_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Issue.Filter.Team(filterMeta), ModifierManager.Common.Issue.Team.Include());
        }

        /// <summary>
        /// Issue priority goes to Issue.Priority.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Issue/Filter/Priority")]
        internal static IFilterApplicator Lists_Popups_Search_Issue_Filter_Priority(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Issue.Filter.Priority(filterMeta), ModifierManager.Common.Issue.Priority.Include());
        }

        /// <summary>
        /// Issue scope goes to Issue.Scope, paralleling Request rather than the workitem types.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/Issue/Filter/Scope")]
        internal static IFilterApplicator Lists_Popups_Search_Issue_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.Issue.Filter.Scope(filterMeta), ModifierManager.Common.Issue.Scope.Include());
        }

        #endregion

        #endregion

        #region Lists/Popups/Search/RegressionTest

        #region Lists/Popups/Search/RegressionTest/Filter

        /// <summary>
        /// RegressionTest filters use RegressionTest modifiers for team, category and status. The
        /// scopes applicator below is the exception.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/RegressionTest/Filter/Team")]
        internal static IFilterApplicator Lists_Popups_Search_RegressionTest_Filter_Team(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Team(filterMeta), ModifierManager.Common.RegressionTest.Team.Include());
        }

        /// <summary>
        /// Category appears only for RegressionTest here, with a matching RegressionTest.Category
        /// modifier.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/RegressionTest/Filter/Category")]
        internal static IFilterApplicator Lists_Popups_Search_RegressionTest_Filter_Category(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Category(filterMeta), ModifierManager.Common.RegressionTest.Category.Include());
        }

        /// <summary>
        /// RegressionTest status goes to RegressionTest.Status.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/RegressionTest/Filter/Status")]
        internal static IFilterApplicator Lists_Popups_Search_RegressionTest_Filter_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Status(filterMeta), ModifierManager.Common.RegressionTest.Status.Include());
        }

        /// <summary>
        /// This is the fifth use of the Scope-resolver-to-SelectedInSchemes.Scopes pairing, after
        /// Epic, Story, Defect and TestSet. Its path uses a RegressionTestStatus segment.
        /// </summary>
        [ApplicatorName("Lists/Popups/Search/RegressionTest/Filter/RegressionTestStatus/Scopes")]
        internal static IFilterApplicator Lists_Popups_Search_RegressionTest_Filter_RegressionTestStatus_Scopes(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Scope(filterMeta), 
                ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
        }

        #endregion

        #endregion

        #endregion

        #endregion

    }
}
