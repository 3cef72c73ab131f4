/*
 * Maps slash-separated filter paths to static factory methods. Each method takes an IFilterMeta,
 * gets a resolver bound to that metadata from ResolverManager, and wraps it with modifiers from
 * ModifierManager in a newly constructed applicator. Three applicator shapes appear.
 * DefaultApplicator pairs one resolver with one modifier. AttributeValueApplicator adds a dotted
 * attribute path such as Timebox.BeginDate or BuildRun.Date. SwitchApplicator takes its own name,
 * a resolver, a first modifier, a token and a second modifier. The methods keep no shared state
 * and need no call order, and filterMeta reaches a modifier only in the two MemberList owner
 * switches.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters {
    
    internal static partial class ApplicatorManager {

        /// <summary>
        /// The attribute path equals the method name with slashes in place of underscores, and this
        /// holds for every method here, so renaming either one means renaming the other to keep
        /// them matched.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/Summary/Iteration")]
        internal static IFilterApplicator Planning_IterationCommon_Summary_Iteration(IFilterMeta filterMeta) {
            // This resolver is the general IterationCommon Iteration resolver, the same one the
            // two SelectedTimebox date applicators use, but here it is paired only with the
            // BaseAsset.ID include modifier and no attribute path.
            return new DefaultApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
                ModifierManager.Common.BaseAsset.ID.Include()
                );
        }

        /// <summary>
        /// Start and end of the member load trend each get their own resolver and their own
        /// modifier from the MemberLoadTrend branch, unlike the selected timebox pair, which share
        /// one resolver.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/MemberLoadTrend/Filter/StartTimeboxBeginDate")]
        internal static IFilterApplicator Planning_IterationCommon_MemberLoadTrend_Filter_StartTimeboxBeginDate(IFilterMeta filterMeta) {
            // The third argument is the attribute path handed to the applicator, so the start side
            // uses Timebox.BeginDate; passing Timebox.EndDate here would pair the start modifier
            // with the end-date attribute.
            return new AttributeValueApplicator(ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.StartTimeboxBeginDate(filterMeta), ModifierManager.Planning.IterationCommon.MemberLoadTrend.Filter.StartTimeboxBeginDate(), "Timebox.BeginDate");
        }

        /// <summary>
        /// Mirrors the start method with the EndTimeboxEndDate resolver and modifier, both taken
        /// from the MemberLoadTrend branch.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/MemberLoadTrend/Filter/EndTimeboxEndDate")]
        internal static IFilterApplicator Planning_IterationCommon_MemberLoadTrend_Filter_EndTimeboxEndDate(IFilterMeta filterMeta) {
            // Every end-side timebox applicator in this file passes Timebox.EndDate, and every
            // start-side one passes Timebox.BeginDate.
            return new AttributeValueApplicator(ResolverManager.Planning.IterationCommon.MemberLoadTrend.Filter.EndTimeboxEndDate(filterMeta), ModifierManager.Planning.IterationCommon.MemberLoadTrend.Filter.EndTimeboxEndDate(), "Timebox.EndDate");
        }

        /// <summary>
        /// The selected timebox applicators sit under IterationCommon.Filter instead of a trend
        /// branch, and their resolver has no date-specific variant.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/Filter/StartTimeboxBeginDate/SelectedTimeboxBeginDate")]
        internal static IFilterApplicator Planning_IterationCommon_Filter_StartTimeboxBeginDate_SelectedTimeboxBeginDate(IFilterMeta filterMeta) {
            // Because the resolver is the shared Iteration resolver, any change to its output
            // affects this start-date filter, the matching end-date filter and the Summary
            // Iteration filter together.
            return new AttributeValueApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), ModifierManager.Planning.IterationCommon.Filter.StartTimeboxBeginDate.SelectedTimeboxBeginDate(), "Timebox.BeginDate");
        }

        /// <summary>
        /// End-date counterpart of the selected timebox pair: the resolver is the same, and only
        /// the modifier and the attribute path differ from the start method.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/Filter/EndTimeboxEndDate/SelectedTimeboxEndDate")]
        internal static IFilterApplicator Planning_IterationCommon_Filter_EndTimeboxEndDate_SelectedTimeboxEndDate(IFilterMeta filterMeta) {
            // Uses the EndTimeboxEndDate.SelectedTimeboxEndDate modifier with Timebox.EndDate, on
            // the same Iteration resolver as the start method.
            return new AttributeValueApplicator(ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta), ModifierManager.Planning.IterationCommon.Filter.EndTimeboxEndDate.SelectedTimeboxEndDate(), "Timebox.EndDate");
        }

        /// <summary>
        /// The member group trend repeats the member trend pattern, but its resolver and modifier
        /// come from the MemberGroupLoadTrend branch.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/StartTimeboxBeginDate")]
        internal static IFilterApplicator Planning_IterationCommon_MemberGroupLoadTrend_Filter_StartTimeboxBeginDate(IFilterMeta filterMeta) {
            // Matches the member trend start method in every argument except the branch used for
            // the resolver and the modifier.
            return new AttributeValueApplicator(ResolverManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.StartTimeboxBeginDate(filterMeta), ModifierManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.StartTimeboxBeginDate(), "Timebox.BeginDate");
        }

        /// <summary>
        /// End side of the member group trend; keep its resolver branch and attribute path
        /// consistent with the start method.
        /// </summary>
        [ApplicatorName("Planning/IterationCommon/MemberGroupLoadTrend/Filter/EndTimeboxEndDate")]
        internal static IFilterApplicator Planning_IterationCommon_MemberGroupLoadTrend_Filter_EndTimeboxEndDate(IFilterMeta filterMeta) {
            // Timebox.EndDate, with the EndTimeboxEndDate resolver and modifier taken from the
            // same MemberGroupLoadTrend branch.
            return new AttributeValueApplicator(ResolverManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.EndTimeboxEndDate(filterMeta), ModifierManager.Planning.IterationCommon.MemberGroupLoadTrend.Filter.EndTimeboxEndDate(), "Timebox.EndDate");
        }

        /// <summary>
        /// The build run start and end applicators both pass BuildRun.Date, so they differ only in
        /// resolver (StartBuildRun versus EndBuildRun) and modifier (StartDate versus EndDate).
        /// </summary>
        [ApplicatorName("Reports/Builds/BuildRunContents/StartDate")]
        internal static IFilterApplicator Reports_Builds_BuildRunContents_StartDate(IFilterMeta filterMeta) {
            // Passing EndBuildRun here, or StartBuildRun in the end method, would make both
            // applicators use the same resolver while still applying different modifiers.
            return new AttributeValueApplicator(ResolverManager.Reports.Builds.BuildRunContents.StartBuildRun(filterMeta), ModifierManager.Reports.Builds.BuildRunContents.StartDate(), "BuildRun.Date");
        }

        [ApplicatorName("Reports/Builds/BuildRunContents/EndDate")]
        internal static IFilterApplicator Reports_Builds_BuildRunContents_EndDate(IFilterMeta filterMeta) {
            // Shares the BuildRun.Date attribute path with the start method, so the resolver and
            // the modifier are all that separate the two.
            return new AttributeValueApplicator(ResolverManager.Reports.Builds.BuildRunContents.EndBuildRun(filterMeta), ModifierManager.Reports.Builds.BuildRunContents.EndDate(), "BuildRun.Date");
        }

        /// <summary>
        /// From here on, every applicator except DefaultAssetTypes is a SwitchApplicator, and each
        /// one's first argument repeats its ApplicatorName path exactly.
        /// </summary>
        [ApplicatorName("Details/TaskTestList/Filter/Owner")]
        internal static IFilterApplicator Details_TaskTestList_Filter_Owner(IFilterMeta filterMeta) {
            // The arguments run in this order: switch name, resolver, first modifier, token, then
            // the modifier that follows the token. This owner switch uses Owners.Clear.Include
            // first and Owners.NotExists after Oid.Null.Token, the same pairing as the planning
            // list owner switches.
            return new SwitchApplicator("Details/TaskTestList/Filter/Owner", ResolverManager.Details.TaskTestList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// All seven MyHome owner applicators use the MyHome.Summary.Owner.New.Member resolver, so
        /// a change to that resolver reaches every one of them.
        /// </summary>
        [ApplicatorName("MyHome/Summary/Summary/Workitems/SubQuery/Filter/Owners")]
        internal static IFilterApplicator MyHome_Summary_Summary_Workitems_SubQuery_Filter_Owners(IFilterMeta filterMeta) {
            // The subquery variant uses the MyHome SubQuery.Owners modifier first and the common
            // Owners.NotExists modifier after the token.
            return new SwitchApplicator("MyHome/Summary/Summary/Workitems/SubQuery/Filter/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.MyHome.Summary.Workitems.SubQuery.Owners(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// Same resolver and token as the subquery version, but both modifiers are different.
        /// </summary>
        [ApplicatorName("MyHome/Summary/Summary/Workitems/Filter/Owners")]
        internal static IFilterApplicator MyHome_Summary_Summary_Workitems_Filter_Owners(IFilterMeta filterMeta) {
            // Both modifiers come from ModifierManager.MyHome.Summary.Workitems. This is one of
            // two MyHome owner switches whose post-token modifier is not
            // Common.Workitem.Owners.NotExists; the other is the themes list.
            return new SwitchApplicator("MyHome/Summary/Summary/Workitems/Filter/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.MyHome.Summary.Workitems.Owners(), Oid.Null.Token,
                ModifierManager.MyHome.Summary.Workitems.NoOwners()
                );
        }

        /// <summary>
        /// The tasks, tests, stories and defects applicators under MyHome have identical bodies
        /// apart from their names: Owners.Include, then Oid.Null.Token, then Owners.NotExists.
        /// </summary>
        [ApplicatorName("MyHome/Tasks/Owners")]
        internal static IFilterApplicator MyHome_Tasks_Owners(IFilterMeta filterMeta) {
            // These call Owners.Include, without Clear, whereas the planning and detail list owner
            // switches call Owners.Clear.Include, so copying a body from one group to the other
            // changes which modifier runs.
            return new SwitchApplicator("MyHome/Tasks/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.Common.Workitem.Owners.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// The themes list filters owners through the Workitem.ParentMeAndUp.Theme branch instead
        /// of the direct Workitem.Owners modifiers.
        /// </summary>
        [ApplicatorName("MyHome/Themes/ThemesList/Owners")]
        internal static IFilterApplicator MyHome_Themes_ThemesList_Owners(IFilterMeta filterMeta) {
            // Both modifiers end in Clear.Include, and the one after the token is NoOwners from
            // the same ParentMeAndUp.Theme branch, not a NotExists modifier.
            return new SwitchApplicator("MyHome/Themes/ThemesList/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.Common.Workitem.ParentMeAndUp.Theme.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.ParentMeAndUp.Theme.NoOwners.Clear.Include()
                );
        }

        /// <summary>
        /// Same arguments as the tasks applicator; each of the four identical bodies is separate
        /// code, so editing one leaves the others unchanged.
        /// </summary>
        [ApplicatorName("MyHome/Tests/Owners")]
        internal static IFilterApplicator MyHome_Tests_Owners(IFilterMeta filterMeta) {
            return new SwitchApplicator("MyHome/Tests/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.Common.Workitem.Owners.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// Stories use exactly the same resolver, modifiers and token as tasks, tests and defects.
        /// </summary>
        [ApplicatorName("MyHome/Stories/Owners")]
        internal static IFilterApplicator MyHome_Stories_Owners(IFilterMeta filterMeta) {
            return new SwitchApplicator("MyHome/Stories/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.Common.Workitem.Owners.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// Defects close the group of four identical MyHome owner switches.
        /// </summary>
        [ApplicatorName("MyHome/Defects/Owners")]
        internal static IFilterApplicator MyHome_Defects_Owners(IFilterMeta filterMeta) {
            return new SwitchApplicator("MyHome/Defects/Owners", ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta),
                ModifierManager.Common.Workitem.Owners.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// The workitem planning task/test list has theme, epic and owner switches, each taking a
        /// resolver from its own TaskTestList.Filter branch.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Theme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Theme(IFilterMeta filterMeta) {
            // Theme switches pair Common.Workitem.Theme.Include with Theme.NotExists after
            // Oid.Null.Token, and the same pairing recurs on every planning theme switch except
            // the epic breakdown list.
            return new SwitchApplicator("Planning/WorkitemPlanning/TaskTestList/Filter/Theme", ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// The epic filter is named in the singular, but its modifiers come from the plural
        /// Common.Workitem.Epics branch.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Epic")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Epic(IFilterMeta filterMeta) {
            // Epics.Include first and Epics.NotExists after the token, the same pair used by every
            // epic switch in this file.
            return new SwitchApplicator("Planning/WorkitemPlanning/TaskTestList/Filter/Epic", ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
                );
        }

        /// <summary>
        /// Owner switch for the same task/test list, following the same pattern as the detail
        /// task/test owner switch.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/TaskTestList/Filter/Owner")]
        internal static IFilterApplicator Planning_WorkitemPlanning_TaskTestList_Filter_Owner(IFilterMeta filterMeta) {
            // Owners.Clear.Include is the first modifier, unlike the MyHome owner switches, which
            // call Owners.Include.
            return new SwitchApplicator("Planning/WorkitemPlanning/TaskTestList/Filter/Owner", ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// The epic breakdown list is the only theme switch whose modifiers come from
        /// ModifierManager.EpicBreakdown rather than Common.Workitem.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Theme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_EpicBreakdownList_Filter_Theme(IFilterMeta filterMeta) {
            // EpicBreakdown.Theme.Include and EpicBreakdown.Theme.NotExists surround the usual
            // Oid.Null.Token.
            return new SwitchApplicator("Planning/WorkitemPlanning/EpicBreakdownList/Filter/Theme", ResolverManager.Planning.WorkitemPlanning.EpicBreakdownList.Filter.Theme(filterMeta),
                ModifierManager.EpicBreakdown.Theme.Include(), Oid.Null.Token,
                ModifierManager.EpicBreakdown.Theme.NotExists()
                );
        }

        /// <summary>
        /// The theme story list uses the common workitem theme modifiers with its own resolver.
        /// </summary>
        [ApplicatorName("Planning/WorkitemPlanning/ThemeStoryList/Filter/Theme")]
        internal static IFilterApplicator Planning_WorkitemPlanning_ThemeStoryList_Filter_Theme(IFilterMeta filterMeta) {
            // Apart from the name and the resolver branch, this is identical to the task/test list
            // theme switch.
            return new SwitchApplicator("Planning/WorkitemPlanning/ThemeStoryList/Filter/Theme", ResolverManager.Planning.WorkitemPlanning.ThemeStoryList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// The one DefaultApplicator among the switches: a resolver and a single AssetType include
        /// modifier, with no token and no second modifier.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/DefaultAssetTypes")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_DefaultAssetTypes(IFilterMeta filterMeta) {
            // The resolver comes from the ReleaseSchedulingList DefaultAssetTypes branch, and the
            // modifier is Common.Workitem.AssetType.Include.
            return new DefaultApplicator(ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.DefaultAssetTypes(filterMeta),
                ModifierManager.Common.Workitem.AssetType.Include()
                );
        }

        /// <summary>
        /// The release scheduling list has theme, epic and owner switches alongside its default
        /// asset types applicator.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Theme(IFilterMeta filterMeta) {
            // Theme switch with the common Include and NotExists pair and a resolver from the
            // ReleaseSchedulingList branch.
            return new SwitchApplicator("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Theme", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Epic switch for the release scheduling list, following the same epic pattern.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Epic")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Epic", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
                );
        }

        /// <summary>
        /// Owner switch using Owners.Clear.Include and Owners.NotExists, like the other list owner
        /// switches.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner")]
        internal static IFilterApplicator Planning_ReleasePlanning_ReleaseSchedulingList_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/ReleasePlanning/ReleaseSchedulingList/Filter/Owner", ResolverManager.Planning.ReleasePlanning.ReleaseSchedulingList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// The team assignment list has a theme switch and an owner switch but no epic switch.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Theme(IFilterMeta filterMeta) {
            // Common theme modifiers, with a resolver from the TeamAssignmentList branch.
            return new SwitchApplicator("Planning/ReleasePlanning/TeamAssignmentList/Filter/Theme", ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Owner switch for team assignment, with the same modifier pairing as the release
        /// scheduling owner switch.
        /// </summary>
        [ApplicatorName("Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner")]
        internal static IFilterApplicator Planning_ReleasePlanning_TeamAssignmentList_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/ReleasePlanning/TeamAssignmentList/Filter/Owner", ResolverManager.Planning.ReleasePlanning.TeamAssignmentList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// Iteration planning scheduling list: theme, epic and owner switches built the same way as
        /// the release scheduling ones.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Theme(IFilterMeta filterMeta) {
            // Only the resolver branch, IterationPlanning.SchedulingList, separates this from the
            // other common theme switches.
            return new SwitchApplicator("Planning/IterationPlanning/SchedulingList/Filter/Theme", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Epic switch for the iteration planning scheduling list.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Epic")]
        internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/SchedulingList/Filter/Epic", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
                );
        }

        /// <summary>
        /// Owner switch using Owners.Clear.Include, then Oid.Null.Token, then Owners.NotExists.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/SchedulingList/Filter/Owner")]
        internal static IFilterApplicator Planning_IterationPlanning_SchedulingList_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/SchedulingList/Filter/Owner", ResolverManager.Planning.IterationPlanning.SchedulingList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// The iteration planning task/test list repeats the theme, epic and owner trio of the
        /// workitem planning task/test list.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/TaskTestList/Filter/Theme", ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Epic switch with a resolver from the IterationPlanning.TaskTestList branch.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Epic")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/TaskTestList/Filter/Epic", ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
                );
        }

        /// <summary>
        /// Owner switch for the iteration planning task/test list.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/TaskTestList/Filter/Owner")]
        internal static IFilterApplicator Planning_IterationPlanning_TaskTestList_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/TaskTestList/Filter/Owner", ResolverManager.Planning.IterationPlanning.TaskTestList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// The member list owner switch breaks the pattern: its token is the string "true" rather
        /// than Oid.Null.Token, its first modifier receives filterMeta, and its post-token modifier
        /// is specific to this screen.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/Filter/Owner")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_Filter_Owner(IFilterMeta filterMeta) {
            // WorksOn.Clear.Check.Include is one of only two modifier calls here that take
            // filterMeta; the other is in the iteration tracking member list.
            return new SwitchApplicator("Planning/IterationPlanning/MemberList/Filter/Owner", ResolverManager.Planning.IterationPlanning.MemberList.Filter.Owner(filterMeta),
                ModifierManager.Common.Member.WorksOn.Clear.Check.Include(filterMeta), "true",
                ModifierManager.Planning.IterationPlanning.MemberList.Filter.Owner()
                );
        }

        /// <summary>
        /// The member list subquery theme switch uses the common theme modifiers with a resolver
        /// from the MemberList.SubQuery branch.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/MemberList/SubQuery/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationPlanning_MemberList_SubQuery_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/MemberList/SubQuery/Filter/Theme", ResolverManager.Planning.IterationPlanning.MemberList.SubQuery.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// The no-member list theme switch has the same shape, with a resolver from the
        /// NoMemberList branch.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/NoMemberList/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationPlanning_NoMemberList_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationPlanning/NoMemberList/Filter/Theme", ResolverManager.Planning.IterationPlanning.NoMemberList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// The capacity list filters by member group through Common.Member.MemberLabels rather than
        /// a workitem modifier.
        /// </summary>
        [ApplicatorName("Planning/IterationPlanning/CapacityList/Filter/MemberGroup")]
        internal static IFilterApplicator Planning_IterationPlanning_CapacityList_Filter_MemberGroup(IFilterMeta filterMeta) {
            // MemberLabels.Include first and MemberLabels.NotExists after Oid.Null.Token, the only
            // switch here built on Member label modifiers.
            return new SwitchApplicator("Planning/IterationPlanning/CapacityList/Filter/MemberGroup", ResolverManager.Planning.IterationPlanning.CapacityList.Filter.MemberGroup(filterMeta),
                ModifierManager.Common.Member.MemberLabels.Include(), Oid.Null.Token,
                ModifierManager.Common.Member.MemberLabels.NotExists()
                );
        }

        /// <summary>
        /// The iteration tracking task/test list repeats the iteration planning theme, epic and
        /// owner trio under the IterationTracking branches.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationTracking/TaskTestList/Filter/Theme", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Epic switch for iteration tracking, using Epics.Include and Epics.NotExists.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Epic")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Epic(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationTracking/TaskTestList/Filter/Epic", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Epic(filterMeta),
                ModifierManager.Common.Workitem.Epics.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Epics.NotExists()
                );
        }

        /// <summary>
        /// Owner switch for iteration tracking, using the Clear.Include and NotExists owner
        /// pairing.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/TaskTestList/Filter/Owner")]
        internal static IFilterApplicator Planning_IterationTracking_TaskTestList_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationTracking/TaskTestList/Filter/Owner", ResolverManager.Planning.IterationTracking.TaskTestList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }

        /// <summary>
        /// Like the iteration planning member list owner switch, this one uses the "true" token and
        /// passes filterMeta to WorksOn.Clear.Check.Include.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberList/Filter/Owner")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_Filter_Owner(IFilterMeta filterMeta) {
            // The post-token modifier comes from IterationTracking.MemberList, not the
            // IterationPlanning one, so the two member list switches are not interchangeable.
            return new SwitchApplicator("Planning/IterationTracking/MemberList/Filter/Owner", ResolverManager.Planning.IterationTracking.MemberList.Filter.Owner(filterMeta),
                ModifierManager.Common.Member.WorksOn.Clear.Check.Include(filterMeta), "true",
                ModifierManager.Planning.IterationTracking.MemberList.Filter.Owner()
                );
        }

        /// <summary>
        /// Subquery theme switch for the iteration tracking member list.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/MemberList/SubQuery/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationTracking_MemberList_SubQuery_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationTracking/MemberList/SubQuery/Filter/Theme", ResolverManager.Planning.IterationTracking.MemberList.SubQuery.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Theme switch for the iteration tracking no-member list.
        /// </summary>
        [ApplicatorName("Planning/IterationTracking/NoMemberList/Filter/Theme")]
        internal static IFilterApplicator Planning_IterationTracking_NoMemberList_Filter_Theme(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/IterationTracking/NoMemberList/Filter/Theme", ResolverManager.Planning.IterationTracking.NoMemberList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// The close-iteration closed items list has a theme switch and an owner switch, like the
        /// team assignment list.
        /// </summary>
        [ApplicatorName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Theme")]
        internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Theme(IFilterMeta filterMeta) {
            // Common theme modifiers, with a resolver from the
            // Adapting.CloseIteration.ClosedItemsList branch.
            return new SwitchApplicator("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Theme", ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Theme(filterMeta),
                ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Theme.NotExists()
                );
        }

        /// <summary>
        /// Owner switch for closed items, with the same Owners.Clear.Include and Owners.NotExists
        /// pairing as the other list owner switches.
        /// </summary>
        [ApplicatorName("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Owner")]
        internal static IFilterApplicator Planning_Adapting_CloseIteration_ClosedItemsList_Filter_Owner(IFilterMeta filterMeta) {
            return new SwitchApplicator("Planning/Adapting/CloseIteration/ClosedItemsList/Filter/Owner", ResolverManager.Planning.Adapting.CloseIteration.ClosedItemsList.Filter.Owner(filterMeta),
                ModifierManager.Common.Workitem.Owners.Clear.Include(), Oid.Null.Token,
                ModifierManager.Common.Workitem.Owners.NotExists()
                );
        }
    }
}
