/*
 * Builds the Team license profile as a single shared instance directly on LicenseManagerBase, so
 * no Enterprise base denials or settings apply. The constructor denies names per dimension, hides
 * menu items through HideMenuItems, then fills configuration values. Because IsLicensed allows
 * anything unlisted, every restriction of this edition has to appear in one of these lists.
 */
using ElviRa.Contract;

namespace ElviRa.Licensing.Managers
{
	public sealed class TeamLicenseManager : LicenseManagerBase
	{
		private TeamLicenseManager()
		{
			// This list includes every asset name that the Ideas and RegressionTesting features
			// grant. It also adds names the Enterprise manager leaves allowed, such as Epic, Goal
			// and Capacity.
			Deny(LicenseDimension.AssetType, "Epic", "Goal", "Request", "ScopeLabel", "MemberLabel",
				"Team", "Retrospective", "Issue", "Theme", "Message", "Subscription", "RegressionPlan", "RegressionTest", "RegressionSuite", "Environment", "TestSet",
				"Idea", "IdeaChangeSet", "IdeaStatus", "IdeaComment", "IdeaCategory", "IdeaForum", "IdeaUser", "IdeasUserCache", "Capacity", "Room", "StrategicTheme", "Budget", "Allocation", "Milestone");

			// Named entries may contain spaces, as in "Can Change Scope Schedule". Matching is
			// exact, so a query must use the same spacing and case.
			Deny(LicenseDimension.Named, "GuestCollaborators", "StoryTemplate", "DefectTemplate", "GridCustomize", "Can Change Scope Schedule", "ContextTreeScheduleFilter",
				"StoryBoardCustomize", "TaskBoardCustomize", "MethodologyName", "RegressionTesting", "Analytics", "AdvancedSearch", "EpicDashboard", "Visualization", "EnforceTrialExpiration",
				"Publishing", "Estimably", "Scorecard", "ScorecardSelectiveBreakdown", "Budgets", "Timesheet", "ReleaseBoard", "ConversationsHidden",
				"ProjectWorkspaces", "TeamWorkspaces", "TrackingLevel", "TerminologyOverride", "ToggleDefect", "ToggleConversations", "DeliveryInsights");

			// Column and ColumnTerm are separate dimensions, so ConversationsHidden is denied here
			// as a column and below as Member.ConversationsHidden.
			Deny(LicenseDimension.Column, "AllocatedDetailEstimate3", "AllocatedDetailEstimate", "Progress2", "Project2",
				"AllocatedToDo3", "AllocatedToDo", "Story",
				"ConversationsHidden");

			// Entries starting with '%' are matched literally; IsLicensed gives them no special
			// treatment.
			Deny(LicenseDimension.ColumnTerm, "%ProjectPathColumn", "Scope.Parent", "Scope.TargetEstimate", "Scope.TargetSwag",
				"Member.DefaultRole", "Member.NotifyViaEmail", "Member.ConversationsHidden", "Timebox.State.Code", "Scope.Status",
				"Story.Dependencies", "Story.Dependants", "Defect.Dependencies", "Defect.Dependants", "TestSet.Dependencies", "TestSet.Dependants", "%DependencyColumn",
				"Defect.Environment", "Test.Inputs", "Issue.Resolution", "Request.Resolution", "Defect.Resolution", "Test.Setup", "Test.Steps", "Defect.VersionAffected",
				"Story.OriginalEstimate", "Task.Parent.Status", "Test.Parent.Status"
				);

			// ScopeCanAddChildScope is not denied here, unlike in the Enterprise base. Instead, a
			// ScopeCanAddChildScopeImplementation value of "Team" is configured below.
			Deny(LicenseDimension.Calculation, "ScopeCanChangeSchedule", "ScopeCanMove");

			// Catalyst is listed again because the Enterprise base's Localization denials do not
			// reach this class.
			Deny(LicenseDimension.Localization, "Scrum", "XP", "DSDM", "AgileUP", "Catalyst");

			Deny(LicenseDimension.Operation, "Scope.ConvertToTeam", "Story.MakeTemplate", "Defect.MakeTemplate",
				"Story.Breakdown", "Timebox.MakeFuture", "Schedule.Inactivate", "Schedule.Delete", "Schedule.Reactivate", "Epic.MakeTemplate"
				);

			Deny(LicenseDimension.ActionItem, "Action.Report.CycleTimeAction", "ActionMenu.QuickAdd.StoryPlannerTaskTestList.CopyTasksAndTests");

			// This repeats the only Rule this edition needs from the Enterprise base list, since
			// it does not inherit that list.
			Deny(LicenseDimension.Rule, "MemberSynchronizeScopeAssignment");

			Deny(LicenseDimension.Gadget, "/Widgets/MVRs/ScopeMVR/ScopeMembers", "/Widgets/MVRs/MemberMVR/MemberScopes");

			// It runs after the other Deny calls. Since Deny appends, this order changes only list
			// order, not results.
			HideMenuItems();

			// Keys must be unique within this constructor, because Dictionary.Add throws on a
			// repeat.
			_licenseConfig.Add(ConfigurationKey.DefaultDefaultRole, "Role.Name'System Admin");
			_licenseConfig.Add(ConfigurationKey.RequiredLandingPage, "TeamLandingPage");
			_licenseConfig.Add(ConfigurationKey.FallbackUsername, "user");
			_licenseConfig.Add(ConfigurationKey.FallbackPassword, "user");
			_licenseConfig.Add(ConfigurationKey.DefaultIterationAssetState, "Active");
			_licenseConfig.Add(ConfigurationKey.DefaultIterationStateCode, "ACTV");
			_licenseConfig.Add(ConfigurationKey.DefaultScopeScheduleRelation, "Scope.Schedule");
			_licenseConfig.Add(ConfigurationKey.XlsBasicImportTemplateName, "Basic_Backlog_Import_Template.xls");
			// The value is an empty string rather than left out, so GetConfigurationValue returns
			// "" here instead of null.
			_licenseConfig.Add(ConfigurationKey.XlsAdvancedImportTemplateName, string.Empty);
			// Sql2k.Enterprise is listed here where the Enterprise manager lists Sql2k.Team.
			_licenseConfig.Add(ConfigurationKey.ExcludedSqlFolders, "Sql2k.Ultimate|Sql2k.Enterprise|Sql2k.Catalyst");
			_licenseConfig.Add(ConfigurationKey.ProjectNavigatorView, "navigator-lite");
			_licenseConfig.Add(ConfigurationKey.ScopeCanAddChildScopeImplementation, "Team");
			_licenseConfig.Add(ConfigurationKey.EmailRequired, "true");
			_licenseConfig.Add(ConfigurationKey.GettingStartedView, "team-getting-started");
			_licenseConfig.Add(ConfigurationKey.AdminHelpCid, "TeamEditionAdministration");
		}

		/// <summary>
		/// Denies all hidden MenuItem names in one Deny call, matched as whole strings against
		/// MenuItem queries.
		/// </summary>
		private void HideMenuItems()
		{
			// Denying MainMenu.Admin does not deny longer names such as MainMenu.Admin.Ideas,
			// because matching is whole-string.
			Deny(LicenseDimension.MenuItem,
				"MainMenu.MyHome",
				"ProcessMenu.Planning.PortfolioPlanning",
				"IdeasListPage",
				"IdeaForumListPage",
				"IdeaUserListPage",
				"MainMenu.Admin",
				"MainMenu.Reports.RecentColumn",
				"Action.Report.DetailPlanning.MemberGroupLoad",
				"Action.Report.DetailPlanning.MemberLoad",
				"Action.Reports.Backlog.ProjectDependencies",
				"Action.Reports.DetailTracking.MemberGroupLoad",
				"Action.Reports.DetailTracking.MemberLoad",
				"Action.Reports.IterationScheduling.EpicDependencies",
				"Action.Reports.IterationScheduling.ProjectDependencies",
				"Action.Reports.MemberPlanning.MemberGroupLoad",
				"Action.Reports.MemberPlanning.MemberLoad",
				"Action.Reports.MemberTracking.MemberGroupLoad",
				"Action.Reports.MemberTracking.MemberLoad",
				"Action.Reports.ReleaseScheduling.EpicDependencies",
				"Action.Reports.ReleaseScheduling.ProjectDependencies",
				"Action.Reports.StoryBoard.CycleTime",
				"ProcessMenu.Planning.Team.ReviewColumn",
				
				"GoalsPage", "GoalAssignmentPage", "ThemeAssignmentPage", "EpicsPage", "RequestsPlanningPage", "IssuesProductPlanningPage", "TemplatesPage", 
				"ReleaseForecastingPage", "TeamAssignmentPage", "MemberPlanningPage", "IssuesIterationPlanningPage", "MemberTrackingPage", "IterationTrackingIssuesPage", "IterationCapacityPage",
				"RegressionTestPage", "RegressionPlanningPage", "EpicBoardPage", "RoadmappingPage", "CumulativeFlowTrendEpicPage", "DeliveryStreamPage", "DependencyBoardPage");
		}

		/// <summary>
		/// Overrides the abstract cap with 10, whereas EnterpriseLicenseManagerBase returns 0.
		/// </summary>
		public override int DefaultMaxAllowedActiveUsers { get { return 10; } }

		/// <summary>
		/// The private constructor keeps this the only instance, so a DenyNamedFeature call on it
		/// affects every caller.
		/// </summary>
		public static readonly ILicenseManager Instance = new TeamLicenseManager();
	}
}
