/*
 * Builds the filter applicators for several planning, report, search-popup and My Home screens,
 * with one static factory per path string and an ApplicatorName attribute on each factory carrying
 * that same path. Most factories put a screen-specific resolver from ResolverManager together with
 * shared Theme, Owners, Epics or MemberLabels modifiers from ModifierManager into a
 * SwitchApplicator. One factory instead pairs a resolver with an asset-state check in a
 * DefaultApplicator. The My Home factories have no resolvers of their own; they group sibling
 * factories of this partial class into MultiApplicator instances, usually one Defaults group and
 * one Filters group per page. Every factory passes the caller's filterMeta on unchanged and keeps
 * no state, so each call builds new applicator objects.
 */
namespace ElviRa.Web.Util.Filters
{
	internal static partial class ApplicatorManager
	{
		/// <summary>
		/// Theme filter for the open-items list used when closing an iteration. Only the resolver
		/// belongs to this screen; the two modifiers are the shared workitem Theme ones that every
		/// Theme factory in this file reuses.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Every switch factory here passes its arguments in the same order: the path name, the
			// resolver built from filterMeta, the Include modifier, Oid.Null.Token followed at
			// once by the NotExists modifier, and null last. The path string repeats the attribute
			// text exactly, and every switch factory keeps the two identical, so a rename has to
			// change both.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Theme", ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Owner counterpart of the Theme factory above, for the same close-iteration open-items
		/// screen.
		/// </summary>
		[ApplicatorName("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Planning_Adapting_CloseIteration_OpenItemsList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Workitem owner factories build their include modifier through Owners.Clear.Include()
			// rather than Owners.Include(), but take NotExists straight from Owners. Keep that
			// pairing when adding another workitem owner filter.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Planning/Adapting/CloseIteration/OpenItemsList/Filter/Owner", ResolverManager.Planning.Adapting.CloseIteration.OpenItemsList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// Story list report. It is one of two report lists here with an Epic filter; the defect
		/// list is the other.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_StoryList_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/StoryList/Filter/Theme", ResolverManager.Reports.Lists.StoryList.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// The Epic filter has the same shape as Theme and Owner, but its modifiers come from
		/// Workitem.Epics.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Epic")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_StoryList_Filter_Epic(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Only the resolver and the modifier group differ from the Theme factory; the Null
			// token and the trailing null stay in place.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/StoryList/Filter/Epic", ResolverManager.Reports.Lists.StoryList.Filter.Epic(filterMeta), ModifierManager.Common.Workitem.Epics.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Epics.NotExists(), null);
		}
		/// <summary>
		/// Owner filter for the story list report, built like every other workitem owner factory in
		/// this file.
		/// </summary>
		[ApplicatorName("Reports/Lists/StoryList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_StoryList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/StoryList/Filter/Owner", ResolverManager.Reports.Lists.StoryList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// The task, test and defect report lists each get Theme and Owner factories of this same
		/// shape. Only the resolver path under ResolverManager.Reports.Lists changes from one list
		/// to the next.
		/// </summary>
		[ApplicatorName("Reports/Lists/TaskList/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_TaskList_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/TaskList/Filter/Theme", ResolverManager.Reports.Lists.TaskList.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Task list owners use the workitem owner modifiers, the same as stories, even though the
		/// resolver is specific to the task list.
		/// </summary>
		[ApplicatorName("Reports/Lists/TaskList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_TaskList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/TaskList/Filter/Owner", ResolverManager.Reports.Lists.TaskList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// Test list Theme filter, identical in form to the story and task list ones.
		/// </summary>
		[ApplicatorName("Reports/Lists/TestList/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_TestList_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/TestList/Filter/Theme", ResolverManager.Reports.Lists.TestList.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Test list Owner filter, using Owners.Clear.Include() for the include branch like the
		/// other workitem owners.
		/// </summary>
		[ApplicatorName("Reports/Lists/TestList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_TestList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/TestList/Filter/Owner", ResolverManager.Reports.Lists.TestList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// The defect list has the fullest set of report filters here: Theme, Epic and Owner.
		/// </summary>
		[ApplicatorName("Reports/Lists/DefectList/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_DefectList_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/DefectList/Filter/Theme", ResolverManager.Reports.Lists.DefectList.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Defect Epic filter. It shares the Workitem.Epics modifiers with the story list, so a
		/// change to those modifiers affects both reports.
		/// </summary>
		[ApplicatorName("Reports/Lists/DefectList/Filter/Epic")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_DefectList_Filter_Epic(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/DefectList/Filter/Epic", ResolverManager.Reports.Lists.DefectList.Filter.Epic(filterMeta), ModifierManager.Common.Workitem.Epics.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Epics.NotExists(), null);
		}
		/// <summary>
		/// Defect list Owner filter, built the same way as the other report owner filters.
		/// </summary>
		[ApplicatorName("Reports/Lists/DefectList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_DefectList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/DefectList/Filter/Owner", ResolverManager.Reports.Lists.DefectList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// The theme list has only an Owner factory in this file, and it still uses the workitem
		/// owner modifiers.
		/// </summary>
		[ApplicatorName("Reports/Lists/ThemeList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_ThemeList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/ThemeList/Filter/Owner", ResolverManager.Reports.Lists.ThemeList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// Member list filtered by member group. It is the only factory here whose modifiers come
		/// from Common.Member rather than from Common.Workitem or Common.RegressionTest.
		/// </summary>
		[ApplicatorName("Reports/Lists/MemberList/Filter/MemberGroup")]
		internal static ElviRa.Web.Filters.IFilterApplicator Reports_Lists_MemberList_Filter_MemberGroup(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// MemberLabels supplies both the Include and NotExists modifiers, in the same argument
			// positions that the workitem factories use.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Reports/Lists/MemberList/Filter/MemberGroup", ResolverManager.Reports.Lists.MemberList.Filter.MemberGroup(filterMeta), ModifierManager.Common.Member.MemberLabels.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Member.MemberLabels.NotExists(), null);
		}
		/// <summary>
		/// Assign dialogs in the defect views. The attribute path has a Filters segment, but the
		/// resolver path ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Theme does not,
		/// so neither one can be derived mechanically from the other.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator DefectMVR_AffectedPrimaryWorkitems_Assign_Filters_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("DefectMVR/AffectedPrimaryWorkitems/Assign/Filters/Theme", ResolverManager.DefectMVR.AffectedPrimaryWorkitems.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Theme filter for the affected-by-defects assign dialog; its resolver path also leaves
		/// out the Filters segment.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedByDefects/Assign/Filters/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator DefectMVR_AffectedByDefects_Assign_Filters_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("DefectMVR/AffectedByDefects/Assign/Filters/Theme", ResolverManager.DefectMVR.AffectedByDefects.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// The only DefaultApplicator in this file. It gets no name string, no Null token and no
		/// NotExists modifier, just a resolver and a single modifier.
		/// </summary>
		[ApplicatorName("DefectMVR/AffectedByDefects/Assign/Filters/IncludeClosed")]
		internal static ElviRa.Web.Filters.IFilterApplicator DefectMVR_AffectedByDefects_Assign_Filters_IncludeClosed(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Unlike the parameterless Include() modifiers, CheckClosed receives filterMeta, so
			// this modifier is built on every call from the same metadata as the resolver.
			return new ElviRa.Web.Filters.Applicators.DefaultApplicator(ResolverManager.DefectMVR.AffectedByDefects.Assign.IncludeClosed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
		}
		/// <summary>
		/// Theme filter for the change-set assign dialog. Its path has no Filters segment at all,
		/// yet the string argument still equals the attribute text.
		/// </summary>
		[ApplicatorName("ChangeSetMVR/PrimaryWorkitems/Assign/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator ChangeSetMVR_PrimaryWorkitems_Assign_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("ChangeSetMVR/PrimaryWorkitems/Assign/Theme", ResolverManager.ChangeSetMVR.PrimaryWorkitems.Assign.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Search popups: the Epic, Story, Defect, TestSet, Task and Test popups all have Owner
		/// factories on the shared workitem owner modifiers.
		/// </summary>
		[ApplicatorName("Lists/Popups/Search/Epic/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Epic_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Epic search owner filter; only the resolver under
			// ResolverManager.Lists.Popups.Search differs from the report versions.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Epic/Filter/Owner", ResolverManager.Lists.Popups.Search.Epic.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		[ApplicatorName("Lists/Popups/Search/Story/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Story_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Story search owner filter, the same shape as the Epic one above.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Story/Filter/Owner", ResolverManager.Lists.Popups.Search.Story.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		[ApplicatorName("Lists/Popups/Search/Defect/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Defect_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Defect search owner filter, built the same way.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Defect/Filter/Owner", ResolverManager.Lists.Popups.Search.Defect.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		[ApplicatorName("Lists/Popups/Search/TestSet/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_TestSet_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// TestSet search owner filter; it too uses the workitem owner modifiers rather than a
			// test-set-specific group.
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/TestSet/Filter/Owner", ResolverManager.Lists.Popups.Search.TestSet.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// Regression tests take both modifiers from Common.RegressionTest.Owners, with a plain
		/// Include() rather than the Clear.Include() used by the workitem owner factories.
		/// </summary>
		[ApplicatorName("Lists/Popups/Search/RegressionTest/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_RegressionTest_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/RegressionTest/Filter/Owner", ResolverManager.Lists.Popups.Search.RegressionTest.Filter.Owner(filterMeta), ModifierManager.Common.RegressionTest.Owners.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.RegressionTest.Owners.NotExists(), null);
		}
		/// <summary>
		/// Among the search popups, only Task and Test also get Theme filters here; the other
		/// popups have only Owner.
		/// </summary>
		[ApplicatorName("Lists/Popups/Search/Task/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Task_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Task/Filter/Theme", ResolverManager.Lists.Popups.Search.Task.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Task search owner filter, the partner of the Task Theme factory above.
		/// </summary>
		[ApplicatorName("Lists/Popups/Search/Task/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Task_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Task/Filter/Owner", ResolverManager.Lists.Popups.Search.Task.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// Test search Theme filter, using the same workitem Theme modifiers as the report lists.
		/// </summary>
		[ApplicatorName("Lists/Popups/Search/Test/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Test_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Test/Filter/Theme", ResolverManager.Lists.Popups.Search.Test.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Test search owner filter, the partner of the Test Theme factory above.
		/// </summary>
		[ApplicatorName("Lists/Popups/Search/Test/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator Lists_Popups_Search_Test_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("Lists/Popups/Search/Test/Filter/Owner", ResolverManager.Lists.Popups.Search.Test.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// The task and test copy list in story planning gets the usual Theme and Owner pair.
		/// </summary>
		[ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Theme")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Theme(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("StoryPlanning/CopyTaskTestList/Filter/Theme", ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists(), null);
		}
		/// <summary>
		/// Owner filter for the copy list, using the workitem owner modifiers like the others.
		/// </summary>
		[ApplicatorName("StoryPlanning/CopyTaskTestList/Filter/Owner")]
		internal static ElviRa.Web.Filters.IFilterApplicator StoryPlanning_CopyTaskTestList_Filter_Owner(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.SwitchApplicator("StoryPlanning/CopyTaskTestList/Filter/Owner", ResolverManager.StoryPlanning.CopyTaskTestList.Filter.Owner(filterMeta), ModifierManager.Common.Workitem.Owners.Clear.Include(), ElviRa.Oid.Null.Token, ModifierManager.Common.Workitem.Owners.NotExists(), null);
		}
		/// <summary>
		/// From here on, every composite calls its child factories directly, so each time the
		/// composite is built, each listed child is built too, with the same filterMeta. To add a
		/// criterion to a page, add its factory call to the matching array.
		/// </summary>
		[ApplicatorName("MyHome/Tasks/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Tasks_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Tasks Defaults holds four children: a scope context, an active timebox, and the
			// NotClosed and NotDead asset-state children that most Defaults groups here share.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Tasks/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Tasks_ScopeContext(filterMeta), MyHome_Tasks_TimeboxActive(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Tasks/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Tasks_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Tasks Filters holds theme, status, owners and closed, four children in all; the
			// tests and stories Filters groups copy this set.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Tasks/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Tasks_Theme(filterMeta), MyHome_Tasks_Status(filterMeta), MyHome_Tasks_Owners(filterMeta), MyHome_Tasks_Closed(filterMeta) });
		}
		/// <summary>
		/// Theme lists combine their own Scope child with the shared
		/// Common_FilterContext_Scope_ScopeContext factory, in place of a page-specific
		/// ScopeContext, and have no timebox child.
		/// </summary>
		[ApplicatorName("MyHome/Themes/ThemesList/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Themes_ThemesList_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Themes/ThemesList/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Themes_ThemesList_Scope(filterMeta), Common_FilterContext_Scope_ScopeContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Themes/ThemesList/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Themes_ThemesList_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Only two children, owners and closed; the theme list Filters group has no theme or
			// status criterion.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Themes/ThemesList/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Themes_ThemesList_Owners(filterMeta), MyHome_Themes_ThemesList_Closed(filterMeta) });
		}
		/// <summary>
		/// The customer theme list copies the theme list Defaults layout, swapping in its own Scope
		/// child.
		/// </summary>
		[ApplicatorName("MyHome/Themes/ThemesCustomerList/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Themes_ThemesCustomerList_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Themes/ThemesCustomerList/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Themes_ThemesCustomerList_Scope(filterMeta), Common_FilterContext_Scope_ScopeContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Themes/ThemesCustomerList/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Themes_ThemesCustomerList_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Customer takes the place of Owners as the person criterion, next to a closed child.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Themes/ThemesCustomerList/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Themes_ThemesCustomerList_Customer(filterMeta), MyHome_Themes_ThemesCustomerList_Closed(filterMeta) });
		}
		[ApplicatorName("MyHome/Tests/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Tests_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Tests Defaults has the same four-child layout as Tasks, with test-specific scope and
			// timebox factories.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Tests/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Tests_ScopeContext(filterMeta), MyHome_Tests_TimeboxActive(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Tests/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Tests_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Tests Filters: theme, status, owners and closed, in the same order as Tasks.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Tests/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Tests_Theme(filterMeta), MyHome_Tests_Status(filterMeta), MyHome_Tests_Owners(filterMeta), MyHome_Tests_Closed(filterMeta) });
		}
		[ApplicatorName("MyHome/Stories/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Stories_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Stories Defaults follows the same four-child layout with story-specific scope and
			// timebox children.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Stories/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Stories_ScopeContext(filterMeta), MyHome_Stories_TimeboxActive(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Stories/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Stories_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Stories Filters has the four criteria that tasks and tests use.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Stories/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Stories_Theme(filterMeta), MyHome_Stories_Status(filterMeta), MyHome_Stories_Owners(filterMeta), MyHome_Stories_Closed(filterMeta) });
		}
		[ApplicatorName("MyHome/CustomerStories/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_CustomerStories_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Customer stories keep the four-child Defaults layout with their own scope and
			// timebox factories.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/CustomerStories/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_CustomerStories_ScopeContext(filterMeta), MyHome_CustomerStories_TimeboxActive(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/CustomerStories/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_CustomerStories_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Customer stories filter by Customer where the other workitem pages use Owners;
			// theme, status and closed stay.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/CustomerStories/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_CustomerStories_Theme(filterMeta), MyHome_CustomerStories_Status(filterMeta), MyHome_CustomerStories_Customer(filterMeta), MyHome_CustomerStories_Closed(filterMeta) });
		}
		[ApplicatorName("MyHome/Defects/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Defects_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Defects Defaults has three children: there is no TimeboxActive child, unlike tasks,
			// tests and stories.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Defects/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Defects_ScopeContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Defects/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Defects_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Five children, the largest Filters group here. Timebox appears among the criteria,
			// while the Defaults group above has no timebox child.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Defects/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Defects_Theme(filterMeta), MyHome_Defects_Timebox(filterMeta), MyHome_Defects_Status(filterMeta), MyHome_Defects_Owners(filterMeta), MyHome_Defects_Closed(filterMeta) });
		}
		[ApplicatorName("MyHome/Iterations/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Iterations_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Iterations are the one Defaults group without the shared NotClosed and NotDead
			// children. Scope comes from the schedule's scheduled scopes, and asset state comes
			// from MyHome_Iterations_AssetState.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Iterations/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(filterMeta), MyHome_Iterations_AssetState(filterMeta) });
		}
		[ApplicatorName("MyHome/Iterations/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Iterations_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Iterations Filters has two children, owners and closed.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Iterations/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Iterations_Owners(filterMeta), MyHome_Iterations_Closed(filterMeta) });
		}
		[ApplicatorName("MyHome/Issues/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Issues_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Issues Defaults has the same three-child layout as Defects: scope context plus the
			// two shared asset-state children.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Issues/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Issues_ScopeContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Issues/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Issues_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Issues filter through an Owner factory, named in the singular, and add a Team child
			// that no other page here has.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Issues/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Issues_Owner(filterMeta), MyHome_Issues_Closed(filterMeta), MyHome_Issues_Team(filterMeta) });
		}
		[ApplicatorName("MyHome/Requests/Defaults")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Requests_Defaults(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Requests Defaults matches Issues: scope context, NotClosed and NotDead.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Requests/Defaults", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Requests_ScopeContext(filterMeta), Common_BaseAsset_AssetState_NotClosed(filterMeta), Common_BaseAsset_AssetState_NotDead(filterMeta) });
		}
		[ApplicatorName("MyHome/Requests/Filters")]
		internal static ElviRa.Web.Filters.IFilterApplicator MyHome_Requests_Filters(ElviRa.Web.Filters.IFilterMeta filterMeta)
		{
			// Requests Filters has two children, owner and closed, with no team criterion unlike
			// Issues.
			return new ElviRa.Web.Filters.Applicators.MultiApplicator("MyHome/Requests/Filters", new ElviRa.Web.Filters.IFilterApplicator[] { MyHome_Requests_Owner(filterMeta), MyHome_Requests_Closed(filterMeta) });
		}
	}
}
