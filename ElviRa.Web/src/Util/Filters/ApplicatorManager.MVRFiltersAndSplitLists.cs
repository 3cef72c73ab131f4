#pragma warning disable 1591
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters {
  internal static partial class ApplicatorManager {

    /// <summary>
    /// This key pairs the StoryMVR build-project resolver with BuildRun.BuildProject.Include. The
    /// same modifier recurs under the DefectMVR, PrimaryWorkitemCompletedInBuildRuns and
    /// BuildRunMVR keys further down.
    /// </summary>
    [ApplicatorName("StoryMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
    internal static IFilterApplicator StoryMVR_CompletesPrimaryWorkitems_Assign_BuildProject(IFilterMeta filterMeta) {
      // C# evaluates arguments left to right, so the resolver call runs before the modifier is
      // obtained. Each call constructs a fresh applicator; nothing is cached here.
      return new DefaultApplicator(
        ResolverManager.StoryMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta),
        ModifierManager.Common.BuildRun.BuildProject.Include()
      );
    }
    /// <summary>
    /// This is the first AssetContext key. Every AssetContext key resolves Default.Context.Asset
    /// and differs from the others only in its modifier.
    /// </summary>
    [ApplicatorName("RegressionTestMVR/RegressionSuites/Tests/Include/AssetContext")]
    internal static IFilterApplicator RegressionTestMVR_RegressionSuites_Tests_Include_AssetContext(IFilterMeta filterMeta) {
      // The modifier comes from the RegressionTestMVR branch, named like the key's first segment,
      // rather than from ModifierManager.Common.
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.RegressionTestMVR.RegressionSuite.Tests.Include()
      );
    }
    /// <summary>
    /// The four RequestMVR IncludeClosed keys share one shape: a resolver specific to each list
    /// plus the same AssetState.CheckClosed modifier.
    /// </summary>
    [ApplicatorName("MVRs/RequestMVR/RequestPrimaryWorkitemsStory/Assign/IncludeClosed")]
    internal static IFilterApplicator MVRs_RequestMVR_RequestPrimaryWorkitemsStory_Assign_IncludeClosed(IFilterMeta filterMeta) {
      // CheckClosed is the only modifier call in this file that receives filterMeta. Both
      // constructor arguments therefore read the same metadata object.
      return new DefaultApplicator(
        ResolverManager.MVRs.RequestMVR.RequestPrimaryWorkitemsStory.Assign.IncludeClosed(filterMeta),
        ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
      );
    }
    /// <summary>
    /// This matches the Story variant above except that the resolver comes from the
    /// RequestPrimaryWorkitemsDefect branch.
    /// </summary>
    [ApplicatorName("MVRs/RequestMVR/RequestPrimaryWorkitemsDefect/Assign/IncludeClosed")]
    internal static IFilterApplicator MVRs_RequestMVR_RequestPrimaryWorkitemsDefect_Assign_IncludeClosed(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.MVRs.RequestMVR.RequestPrimaryWorkitemsDefect.Assign.IncludeClosed(filterMeta),
        ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
      );
    }
    [ApplicatorName("MVRs/RequestMVR/RequestEpics/Assign/IncludeClosed")]
    internal static IFilterApplicator MVRs_RequestMVR_RequestEpics_Assign_IncludeClosed(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.MVRs.RequestMVR.RequestEpics.Assign.IncludeClosed(filterMeta),
        ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
      );
    }
    /// <summary>
    /// This is the last of the four RequestMVR keys. Changing CheckClosed affects all four at once.
    /// </summary>
    [ApplicatorName("MVRs/RequestMVR/RequestIssues/Assign/IncludeClosed")]
    internal static IFilterApplicator MVRs_RequestMVR_RequestIssues_Assign_IncludeClosed(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.MVRs.RequestMVR.RequestIssues.Assign.IncludeClosed(filterMeta),
        ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
      );
    }
    /// <summary>
    /// The RegressionPlanMVR keys pair the context asset with modifiers from the RegressionPlanMVR
    /// branch: RegressionSuite.Plan for suites and TestSet.Suite for test sets.
    /// </summary>
    [ApplicatorName("RegressionPlanMVR/Suites/Plan/Include/AssetContext")]
    internal static IFilterApplicator RegressionPlanMVR_Suites_Plan_Include_AssetContext(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.RegressionPlanMVR.RegressionSuite.Plan.Include()
      );
    }
    [ApplicatorName("RegressionPlanMVR/TestSets/Suite/Include/AssetContext")]
    internal static IFilterApplicator RegressionPlanMVR_TestSets_Suite_Include_AssetContext(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.RegressionPlanMVR.TestSet.Suite.Include()
      );
    }
    /// <summary>
    /// The RegressionSuiteMVR keys follow the same pattern with modifiers from the
    /// RegressionSuiteMVR branch.
    /// </summary>
    [ApplicatorName("RegressionSuiteMVR/Tests/Suites/Include/AssetContext")]
    internal static IFilterApplicator RegressionSuiteMVR_Tests_Suites_Include_AssetContext(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.RegressionSuiteMVR.RegressionTest.Suites.Include()
      );
    }
    [ApplicatorName("RegressionSuiteMVR/TestSets/Suite/Include/AssetContext")]
    internal static IFilterApplicator RegressionSuiteMVR_TestSets_Suite_Include_AssetContext(IFilterMeta filterMeta) {
      // This call reaches TestSet.Suite through the RegressionSuiteMVR path, not the
      // RegressionPlanMVR path used above, even though the path ends the same way.
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.RegressionSuiteMVR.TestSet.Suite.Include()
      );
    }
    /// <summary>
    /// Each IterationMVR AssetType key picks a fixed Default.AssetType resolver (Story, Defect,
    /// TestSet, Task or Test) and uses BaseAsset.AssetType.Include. Supporting another type means
    /// adding another method of this shape with its own key.
    /// </summary>
    [ApplicatorName("IterationMVR/Stories/AssetType")]
    internal static IFilterApplicator IterationMVR_Stories_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.Story(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Include()
      );
    }
    /// <summary>
    /// This key breaks the AssetType pattern. It uses the context asset with
    /// Workitem.Timebox.Include, the same modifier as the DefectMVR Filters/Timebox keys.
    /// </summary>
    [ApplicatorName("IterationMVR/Workitem/Context")]
    internal static IFilterApplicator IterationMVR_Workitem_Context(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.Workitem.Timebox.Include()
      );
    }
    [ApplicatorName("IterationMVR/Defects/AssetType")]
    internal static IFilterApplicator IterationMVR_Defects_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.Defect(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Include()
      );
    }
    [ApplicatorName("IterationMVR/TestSets/AssetType")]
    internal static IFilterApplicator IterationMVR_TestSets_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.TestSet(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Include()
      );
    }
    [ApplicatorName("IterationMVR/Tasks/AssetType")]
    internal static IFilterApplicator IterationMVR_Tasks_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.Task(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Include()
      );
    }
    [ApplicatorName("IterationMVR/Tests/AssetType")]
    internal static IFilterApplicator IterationMVR_Tests_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.Test(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Include()
      );
    }
    /// <summary>
    /// All TeamMVR keys resolve the context asset. They differ only in which Team modifier they
    /// use: Workitem, Retrospective, Issue or RegressionTest.
    /// </summary>
    [ApplicatorName("TeamMVR/Workitems/Context")]
    internal static IFilterApplicator TeamMVR_Workitems_Context(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.Workitem.Team.Include()
      );
    }
    [ApplicatorName("TeamMVR/Retrospectives/Context")]
    internal static IFilterApplicator TeamMVR_Retrospectives_Context(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.Retrospective.Team.Include()
      );
    }
    [ApplicatorName("TeamMVR/Issues/Context")]
    internal static IFilterApplicator TeamMVR_Issues_Context(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.Issue.Team.Include()
      );
    }
    [ApplicatorName("TeamMVR/RegressionTests/Context")]
    internal static IFilterApplicator TeamMVR_RegressionTests_Context(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.RegressionTest.Team.Include()
      );
    }
    /// <summary>
    /// DefectMVR has two mirrored groups, AffectedPrimaryWorkitems and AffectedByDefects. Each
    /// group has Filters/Scope, Filters/Timebox, TimeboxDropdown/Scope and ThemeDropdown/Scope
    /// keys, built from resolvers under that group's own Assign branch. Only
    /// AffectedPrimaryWorkitems also has a Filters/AssetType key.
    /// </summary>
    [ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters/Scope")]
    internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.Include()
      );
    }
    /// <summary>
    /// This key reuses the Default TestSet asset-type resolver with Exclude instead of Include, the
    /// reverse of IterationMVR/TestSets/AssetType. Its resolver is not taken from the DefectMVR
    /// branch.
    /// </summary>
    [ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters/AssetType")]
    internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.TestSet(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Exclude()
      );
    }
    /// <summary>
    /// Here the group's Assign.Timebox resolver is paired with Workitem.Timebox.Include.
    /// </summary>
    [ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters/Timebox")]
    internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_Timebox(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Timebox(filterMeta),
        ModifierManager.Common.Workitem.Timebox.Include()
      );
    }
    /// <summary>
    /// The group's three Scope keys call the same Assign.Scope resolver and vary only the modifier.
    /// The filter uses Workitem.Scope.Include, the timebox dropdown uses
    /// Timebox.Schedule.ScheduledScopes.Include, and the theme dropdown uses
    /// Workitem.Scope.ChildrenMeAndDown.Include.
    /// </summary>
    [ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/TimeboxDropdown/Scope")]
    internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_TimeboxDropdown_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Scope(filterMeta),
        ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include()
      );
    }
    /// <summary>
    /// The ChildrenMeAndDown modifier is shared with the AffectedByDefects and ChangeSetMVR
    /// ThemeDropdown keys.
    /// </summary>
    [ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/ThemeDropdown/Scope")]
    internal static IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
      );
    }
    /// <summary>
    /// This group mirrors AffectedPrimaryWorkitems, with every resolver taken from
    /// ResolverManager.DefectMVR.AffectedByDefects.Assign.
    /// </summary>
    [ApplicatorName("DefectMVR/AffectedByDefects/Assign/Filters/Scope")]
    internal static IFilterApplicator DefectMVR_AffectedByDefects_Assign_Filters_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedByDefects.Assign.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.Include()
      );
    }
    [ApplicatorName("DefectMVR/AffectedByDefects/Assign/Filters/Timebox")]
    internal static IFilterApplicator DefectMVR_AffectedByDefects_Assign_Filters_Timebox(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedByDefects.Assign.Timebox(filterMeta),
        ModifierManager.Common.Workitem.Timebox.Include()
      );
    }
    [ApplicatorName("DefectMVR/AffectedByDefects/Assign/TimeboxDropdown/Scope")]
    internal static IFilterApplicator DefectMVR_AffectedByDefects_Assign_TimeboxDropdown_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedByDefects.Assign.Scope(filterMeta),
        ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include()
      );
    }
    [ApplicatorName("DefectMVR/AffectedByDefects/Assign/ThemeDropdown/Scope")]
    internal static IFilterApplicator DefectMVR_AffectedByDefects_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.AffectedByDefects.Assign.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
      );
    }
    /// <summary>
    /// FoundInBuildRuns and CompletesPrimaryWorkitems each have their own DefectMVR resolver but
    /// share the BuildProject Include modifier.
    /// </summary>
    [ApplicatorName("DefectMVR/FoundInBuildRuns/Assign/BuildProject")]
    internal static IFilterApplicator DefectMVR_FoundInBuildRuns_Assign_BuildProject(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.FoundInBuildRuns.Assign.BuildProject(filterMeta),
        ModifierManager.Common.BuildRun.BuildProject.Include()
      );
    }
    [ApplicatorName("DefectMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
    internal static IFilterApplicator DefectMVR_CompletesPrimaryWorkitems_Assign_BuildProject(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.DefectMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta),
        ModifierManager.Common.BuildRun.BuildProject.Include()
      );
    }
    /// <summary>
    /// ChangeSetMVR has AssetType, Scope and ThemeDropdown/Scope keys, with no Timebox key. Its
    /// ThemeDropdown key reuses the Assign.Scope resolver with ChildrenMeAndDown, as the DefectMVR
    /// groups do.
    /// </summary>
    [ApplicatorName("ChangeSetMVR/PrimaryWorkitems/Assign/AssetType")]
    internal static IFilterApplicator ChangeSetMVR_PrimaryWorkitems_Assign_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.AssetType(filterMeta),
        ModifierManager.Common.BaseAsset.AssetType.Include()
      );
    }
    [ApplicatorName("ChangeSetMVR/PrimaryWorkitems/Assign/Scope")]
    internal static IFilterApplicator ChangeSetMVR_PrimaryWorkitems_Assign_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.Include()
      );
    }
    [ApplicatorName("ChangeSetMVR/PrimaryWorkitems/Assign/ThemeDropdown/Scope")]
    internal static IFilterApplicator ChangeSetMVR_PrimaryWorkitems_Assign_ThemeDropdown_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include()
      );
    }
    /// <summary>
    /// This key uses AddList rather than Assign, in both the key and the resolver path.
    /// </summary>
    [ApplicatorName("PrimaryWorkitemCompletedInBuildRuns/AddList/BuildProject")]
    internal static IFilterApplicator PrimaryWorkitemCompletedInBuildRuns_AddList_BuildProject(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.PrimaryWorkitemCompletedInBuildRuns.AddList.BuildProject(filterMeta),
        ModifierManager.Common.BuildRun.BuildProject.Include()
      );
    }
    /// <summary>
    /// The BuildRunMVR keys repeat the BuildProject pairing with resolvers from the BuildRunMVR
    /// branch.
    /// </summary>
    [ApplicatorName("BuildRunMVR/FoundDefects/Assign/BuildProject")]
    internal static IFilterApplicator BuildRunMVR_FoundDefects_Assign_BuildProject(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.BuildRunMVR.FoundDefects.Assign.BuildProject(filterMeta),
        ModifierManager.Common.BuildRun.BuildProject.Include()
      );
    }
    [ApplicatorName("BuildRunMVR/CompletesPrimaryWorkitems/Assign/BuildProject")]
    internal static IFilterApplicator BuildRunMVR_CompletesPrimaryWorkitems_Assign_BuildProject(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.BuildRunMVR.CompletesPrimaryWorkitems.Assign.BuildProject(filterMeta),
        ModifierManager.Common.BuildRun.BuildProject.Include()
      );
    }
    /// <summary>
    /// Both GoalMVR keys take a Default.AssetType.MultiValue resolver and
    /// Workitem.AssetType.Include, not the BaseAsset.AssetType modifier used by the IterationMVR
    /// keys. They differ only in PrimaryWorkitemAndTheme versus PrimaryWorkitemAndEpic.
    /// </summary>
    [ApplicatorName("GoalMVR/Workitems/Assign/Default/AssetType")]
    internal static IFilterApplicator GoalMVR_Workitems_Assign_Default_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemAndTheme(filterMeta),
        ModifierManager.Common.Workitem.AssetType.Include()
      );
    }
    [ApplicatorName("GoalMVR/Workitems/EpicsAndPrimaryWorkitems/Assign/Default/AssetType")]
    internal static IFilterApplicator GoalMVR_Workitems_EpicsAndPrimaryWorkitems_Assign_Default_AssetType(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetType.MultiValue.PrimaryWorkitemAndEpic(filterMeta),
        ModifierManager.Common.Workitem.AssetType.Include()
      );
    }
    /// <summary>
    /// NextIteration/ID and CurrentIteration/ID give the same Planning iteration resolver opposite
    /// BaseAsset.ID modifiers. NextIteration uses Exclude and CurrentIteration uses Include, so
    /// swapping the modifiers swaps the two keys' behaviour.
    /// </summary>
    [ApplicatorName("CloseIterationBucket/NextIteration/ID")]
    internal static IFilterApplicator CloseIterationBucket_NextIteration_ID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Exclude()
      );
    }
    /// <summary>
    /// NextIteration has a second key. It pairs the Default closed timebox-state resolver with
    /// Timebox.State.Code.Exclude.
    /// </summary>
    [ApplicatorName("CloseIterationBucket/NextIteration/State")]
    internal static IFilterApplicator CloseIterationBucket_NextIteration_State(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.TimeboxState.Closed(filterMeta),
        ModifierManager.Common.Timebox.State.Code.Exclude()
      );
    }
    [ApplicatorName("CloseIterationBucket/CurrentIteration/ID")]
    internal static IFilterApplicator CloseIterationBucket_CurrentIteration_ID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Planning.IterationCommon.Filter.Iteration(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Include()
      );
    }
    /// <summary>
    /// The TeamRoom variants copy the ID pair, using ResolverManager.TeamRoom.Iteration in place of
    /// the Planning resolver. There is no TeamRoom State key.
    /// </summary>
    [ApplicatorName("TeamRoom/CloseIterationBucket/NextIteration/ID")]
    internal static IFilterApplicator TeamRoom_CloseIterationBucket_NextIteration_ID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.TeamRoom.Iteration(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Exclude()
      );
    }
    [ApplicatorName("TeamRoom/CloseIterationBucket/CurrentIteration/ID")]
    internal static IFilterApplicator TeamRoom_CloseIterationBucket_CurrentIteration_ID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.TeamRoom.Iteration(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Include()
      );
    }
    /// <summary>
    /// Both Original split-list keys match BaseAsset.ID against the context asset. The New
    /// split-list keys instead use a split-from modifier: SplitStory.NewStorySplitList.SplitFrom
    /// for stories and Common.Epic.SplitFromEpic for epics.
    /// </summary>
    [ApplicatorName("SplitStory/OriginalStorySplitList/ContextAssetID")]
    internal static IFilterApplicator SplitStory_OriginalStorySplitList_ContextAssetID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Include()
      );
    }
    /// <summary>
    /// Story and epic take their split-from modifiers from different branches, so a change to one
    /// does not carry over to the other.
    /// </summary>
    [ApplicatorName("SplitStory/NewStorySplitList/SplitFromContextAssetID")]
    internal static IFilterApplicator SplitStory_NewStorySplitList_SplitFromContextAssetID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.SplitStory.NewStorySplitList.SplitFrom.Include()
      );
    }
    [ApplicatorName("SplitEpic/OriginalEpicSplitList/ContextAssetID")]
    internal static IFilterApplicator SplitEpic_OriginalEpicSplitList_ContextAssetID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Include()
      );
    }
    [ApplicatorName("SplitEpic/NewEpicSplitList/SplitFromContextAssetID")]
    internal static IFilterApplicator SplitEpic_NewEpicSplitList_SplitFromContextAssetID(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Asset(filterMeta),
        ModifierManager.Common.Epic.SplitFromEpic.Include()
      );
    }
    /// <summary>
    /// These four keys cover the StartBuildRun and EndBuildRun select lists, each with StartDate
    /// and EndDate entries. Resolver and modifier come from matching paths, and the modifiers take
    /// no arguments.
    /// </summary>
    [ApplicatorName("BuildRunContentsSelectStartBuildRun/SelectList/StartDate")]
    internal static IFilterApplicator BuildRunContentsSelectStartBuildRun_SelectList_StartDate(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.BuildRunContentsSelectStartBuildRun.SelectList.StartDate(filterMeta),
        ModifierManager.BuildRunContentsSelectStartBuildRun.SelectList.StartDate()
      );
    }
    [ApplicatorName("BuildRunContentsSelectStartBuildRun/SelectList/EndDate")]
    internal static IFilterApplicator BuildRunContentsSelectStartBuildRun_SelectList_EndDate(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.BuildRunContentsSelectStartBuildRun.SelectList.EndDate(filterMeta),
        ModifierManager.BuildRunContentsSelectStartBuildRun.SelectList.EndDate()
      );
    }
    [ApplicatorName("BuildRunContentsSelectEndBuildRun/SelectList/StartDate")]
    internal static IFilterApplicator BuildRunContentsSelectEndBuildRun_SelectList_StartDate(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.BuildRunContentsSelectEndBuildRun.SelectList.StartDate(filterMeta),
        ModifierManager.BuildRunContentsSelectEndBuildRun.SelectList.StartDate()
      );
    }
    /// <summary>
    /// EndBuildRun/EndDate calls its own resolver and modifier, not the StartBuildRun ones, even
    /// though the path ends the same way.
    /// </summary>
    [ApplicatorName("BuildRunContentsSelectEndBuildRun/SelectList/EndDate")]
    internal static IFilterApplicator BuildRunContentsSelectEndBuildRun_SelectList_EndDate(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.BuildRunContentsSelectEndBuildRun.SelectList.EndDate(filterMeta),
        ModifierManager.BuildRunContentsSelectEndBuildRun.SelectList.EndDate()
      );
    }
    /// <summary>
    /// The Epic key pairs its resolver with Workitem.EpicsNow.Include. The Scope key pairs its
    /// resolver with Workitem.Scope.ParentMeAndUp.Include rather than the ChildrenMeAndDown
    /// modifier used by the dropdown keys.
    /// </summary>
    [ApplicatorName("EpicDashboardTrend/Graph/Epic")]
    internal static IFilterApplicator EpicDashboardTrend_Graph_Epic(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.EpicDashboardTrend.Epic(filterMeta),
        ModifierManager.Common.Workitem.EpicsNow.Include()
      );
    }
    [ApplicatorName("EpicDashboardTrend/Graph/Scope")]
    internal static IFilterApplicator EpicDashboardTrend_Graph_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.EpicDashboardTrend.Scope(filterMeta),
        ModifierManager.Common.Workitem.Scope.ParentMeAndUp.Include()
      );
    }
    /// <summary>
    /// The Owner, Status and PlanningLevel keys take resolvers from ProjectScorecard.Summary.Filter
    /// and use the Common.Scope modifier of the same name.
    /// </summary>
    [ApplicatorName("ProjectScorecard/Summary/Filter/Owner")]
    internal static IFilterApplicator ProjectScorecard_Summary_Filter_Owner(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.ProjectScorecard.Summary.Filter.Owner(filterMeta),
        ModifierManager.Common.Scope.Owner.Include()
      );
    }
    [ApplicatorName("ProjectScorecard/Summary/Filter/Status")]
    internal static IFilterApplicator ProjectScorecard_Summary_Filter_Status(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.ProjectScorecard.Summary.Filter.Status(filterMeta),
        ModifierManager.Common.Scope.Status.Include()
      );
    }
    [ApplicatorName("ProjectScorecard/Summary/Filter/PlanningLevel")]
    internal static IFilterApplicator ProjectScorecard_Summary_Filter_PlanningLevel(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.ProjectScorecard.Summary.Filter.PlanningLevel(filterMeta),
        ModifierManager.Common.Scope.PlanningLevel.Include()
      );
    }
    /// <summary>
    /// This is the only key that resolves Default.Context.Scope. The resolved value is included
    /// through BaseAsset.ID.
    /// </summary>
    [ApplicatorName("ProjectScorecard/Summary/Filter/Scope")]
    internal static IFilterApplicator ProjectScorecard_Summary_Filter_Scope(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.Context.Scope(filterMeta),
        ModifierManager.Common.BaseAsset.ID.Include()
      );
    }
    /// <summary>
    /// Resolver and modifier come from matching MoveScope paths, and the modifier takes no
    /// arguments.
    /// </summary>
    [ApplicatorName("MoveScope/DefaultNewParent")]
    internal static IFilterApplicator MoveScope_DefaultNewParent(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.MoveScope.DefaultNewParent(filterMeta),
        ModifierManager.MoveScope.DefaultNewParent()
      );
    }
    /// <summary>
    /// This key pairs the Default closed asset-state resolver with AssetState.Exclude. The
    /// RequestMVR IncludeClosed keys, by contrast, use CheckClosed with their own resolvers.
    /// </summary>
    [ApplicatorName("Lists/Popups/Search/Common/Default/AssetState")]
    internal static IFilterApplicator Lists_Popups_Search_Common_Default_AssetState(IFilterMeta filterMeta) {
      return new DefaultApplicator(
        ResolverManager.Default.AssetState.Closed(filterMeta),
        ModifierManager.Common.BaseAsset.AssetState.Exclude()
      );
    }
  }
}
