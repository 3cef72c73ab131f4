/*
 * Defines the license manager that LicensingSettings picks when the configured Edition is
 * Catalyst. Its constructor fills deny lists for each license dimension, then fills a table of
 * configuration values, and after that the object is only read. LicensingSettings.IsLicensed asks
 * this manager first and, when the manager refuses, still grants a query that a feature named in
 * the license's Features value accepts. So a name denied here can still be unlocked by a license.
 * Configuration lookups reach this table through LicensingSettings.GetConfigurationValue.
 */
namespace ElviRa.Licensing.Managers
{
	/// <summary>
	/// The class is sealed and its constructor is private, so the Instance field below is the only
	/// object of this type.
	/// </summary>
	public sealed class CatalystLicenseManager : LicenseManagerBase
	{
		/// <summary>
		/// Created once when the type is initialized, so every deny list and configuration entry
		/// below is in place before the first licensing query reads this manager.
		/// </summary>
		public static readonly ILicenseManager Instance = new CatalystLicenseManager();

		private CatalystLicenseManager()
		{
			// Asset type names this edition refuses. The same pattern repeats below, with one Deny
			// call per dimension, each taking a list of names.
			Deny(LicenseDimension.AssetType, 
			     new[] {"Epic", "Goal", "Request", "ScopeLabel", "MemberLabel", 
			     	"Team", "Theme", "Message", "Subscription", 
			     	"RegressionPlan", "RegressionTest", "RegressionSuite", "Environment", "TestSet", 
			     	"Idea", "IdeaChangeSet", "IdeaStatus", "IdeaComment", "IdeaCategory", "IdeaForum", "IdeaUser", "IdeasUserCache", "Capacity",
			     	"Room", "StrategicTheme", "Budget", "Allocation", "Phase", "Milestone"});

			// Business rules refused for this edition. A query for one of them can still pass
			// through a license feature.
			Deny(LicenseDimension.Rule,
			     new[] {"ScopeCannotDeleteBacklogScope", "ScopeCannotCloseBacklogScope", "AssignNewMemberToBacklogProject"});
			
			// Named features. Several of these strings equal constants in NamedFeatures, for
			// example "Can Change Scope Schedule" for CanChangeScopeSchedule, so queries built
			// from those constants meet this list.
			Deny(LicenseDimension.Named,
			     new[] {"StoryTemplate", "DefectTemplate",  "Can Change Scope Schedule", 
			     	"ContextTreeScheduleFilter", "MethodologyName", "RegressionTesting",
				"Analytics", "EpicDashboard", "MyWorkCustomize", 
				"MyWorkOwnersFilter", "AllProjectsNavigatorNode",  
				"ProjectWorkspaces", "TrackingLevel", "Visualization", "Publishing",
				"Estimably", "Scorecard", "ScorecardSelectiveBreakdown", "Budgets", "Timesheet", "ReleaseBoard", "ConversationsHidden",
				"TeamWorkspaces", "DeliveryInsights"});
			
			// ConversationsHidden is listed here as a column, above as a named feature, and below
			// as the column term Member.ConversationsHidden. This covers each dimension a query
			// for it might use.
			Deny(LicenseDimension.Column,
			     new[] {"AllocatedDetailEstimate3", "AllocatedDetailEstimate", "Progress2", "Project2", "AllocatedToDo3", "AllocatedToDo",
			     	"Story", "ConversationsHidden"});

			// Column terms are dotted attribute paths. The "%DependencyColumn" entry is kept in
			// exactly that form.
			Deny(LicenseDimension.ColumnTerm,
			     new[] {"Member.NotifyViaEmail", "Member.ConversationsHidden", "Timebox.State.Code", "Scope.Status", "Scope.TargetEstimate",
					"Scope.TargetSwag", "Story.Dependencies", "Story.Dependants", "Defect.Dependencies", "Defect.Dependants",
					"TestSet.Dependencies", "TestSet.Dependants", "%DependencyColumn", "Defect.Environment", "Test.Inputs",
					"Issue.Resolution", "Request.Resolution", "Defect.Resolution", "Test.Setup", "Test.Steps", "Defect.VersionAffected",
				    "Story.OriginalEstimate", "Task.Parent.Status", "Test.Parent.Status"});
			
			// Calculations refused for this edition: changing or moving a scope's schedule.
			Deny(LicenseDimension.Calculation,
			     new[] {"ScopeCanChangeSchedule", "ScopeCanMove"});
			
			// Localization keys for methodology names, given as verbatim strings.
			Deny(LicenseDimension.Localization,
			     new[] {@"Scrum", @"XP", @"DSDM", @"AgileUP", @"Team"});

			// Operations are named in Type.Operation form. A caller can test one as
			// "Timebox.MakeFuture".IsLicensed(LicenseDimension.Operation) through
			// LicenseExtensions.
			Deny(LicenseDimension.Operation,
				 new[] {"Scope.ConvertToTeam", "Story.MakeTemplate", "Defect.MakeTemplate", "Story.Breakdown", "Timebox.MakeFuture", 
					"Schedule.Inactivate", "Schedule.Delete", "Schedule.Reactivate", "Epic.MakeTemplate"});

			Deny(LicenseDimension.ActionItem, new[] {"ActionMenu.QuickAdd.StoryPlannerTaskTestList.CopyTasksAndTests"});

			// Gadget names are slash-separated paths, the same form callers pass with
			// LicenseDimension.Gadget.
			Deny(LicenseDimension.Gadget,
			     new[] { "/Widgets/MVRs/ScopeMVR/ScopeMembers", "/Widgets/MVRs/MemberMVR/MemberScopes",
			     	"/Gadgets/Admin/ListTypes/Phase"});

			// Menu items are denied in a separate method, which runs before the configuration
			// table is filled.
			HideMenuItems();
			// From here on, each configuration key is added once with this edition's value. The
			// role expression is stored verbatim.
			_licenseConfig.Add(ConfigurationKey.DefaultDefaultRole, @"Role.Name'Team Lead");
			// The fallback credential keys get fixed values for this edition.
			_licenseConfig.Add(ConfigurationKey.FallbackUsername, "admin");
			_licenseConfig.Add(ConfigurationKey.FallbackPassword, "admin");
			_licenseConfig.Add(ConfigurationKey.DefaultIterationAssetState, "Active");
			_licenseConfig.Add(ConfigurationKey.DefaultIterationStateCode, "ACTV");
			_licenseConfig.Add(ConfigurationKey.DefaultScopeScheduleRelation, @"Scope.Schedule");
			_licenseConfig.Add(ConfigurationKey.XlsBasicImportTemplateName, @"Basic_Backlog_Import_Template.xls");
			// The advanced import template key is present but holds the empty string, so a lookup
			// finds a value rather than none.
			_licenseConfig.Add(ConfigurationKey.XlsAdvancedImportTemplateName, string.Empty);
			// A pipe-separated list naming the SQL folders of the other three editions: Ultimate,
			// Enterprise and Team.
			_licenseConfig.Add(ConfigurationKey.ExcludedSqlFolders, "Sql2k.Ultimate|Sql2k.Enterprise|Sql2k.Team");
			// This edition uses the "-lite" variants of the project navigator view and the member
			// preferences view.
			_licenseConfig.Add(ConfigurationKey.ProjectNavigatorView, "navigator-lite");
			_licenseConfig.Add(ConfigurationKey.MemberPreferencesView, "preferences-lite");
			_licenseConfig.Add(ConfigurationKey.ScopeCanAddChildScopeImplementation, "Catalyst");
			// Boolean settings are stored as the strings "true" and "false".
			_licenseConfig.Add(ConfigurationKey.EmailRequired, "true");
			_licenseConfig.Add(ConfigurationKey.CanInviteToProject, "false");
			_licenseConfig.Add(ConfigurationKey.RolesFilter, "Role.Name='Role.Name''System Admin','Role.Name''Team Lead'");
			_licenseConfig.Add(ConfigurationKey.GettingStartedView, "catalyst-getting-started");
			_licenseConfig.Add(ConfigurationKey.AdminOverviewView, "catalyst-admin-overview");
			// RequiredLandingPage names this edition's own page. TeamLandingPage is the only page
			// listed for QualifyingLandingPageNames here.
			_licenseConfig.Add(ConfigurationKey.RequiredLandingPage, "CatalystLandingPage");
			_licenseConfig.Add(ConfigurationKey.MustFullyCompleteLandingPage, "true");
			_licenseConfig.Add(ConfigurationKey.QualifyingLandingPageNames, "TeamLandingPage");
		}

		/// <summary>
		/// Gathers the MenuItem dimension into one list. It is called only from the constructor.
		/// </summary>
		private void HideMenuItems()
		{
			Deny(LicenseDimension.MenuItem,
				new[]
					{
						"MainMenu.MyHomeTeamEdition",
						"MainMenu.TeamAdmin",
						"ActionMenu.Reports.TeamEdition",
						"MyHomeProjectScorecardPage",
						"MyFiltersPage",
                        "ProcessMenu.Planning.PortfolioPlanning",
                        "ReportOverviewPage", "Action.Report.DetailPlanning.MemberGroupLoad", "Action.Report.DetailPlanning.MemberLoad",
                        "Action.Reports.DetailTracking.MemberGroupLoad", "Action.Reports.DetailTracking.MemberLoad",
                        "Action.Reports.MemberPlanning.MemberGroupLoad", "Action.Reports.MemberPlanning.MemberLoad", "Action.Reports.MemberTracking.MemberGroupLoad",
                        "Action.Reports.MemberTracking.MemberLoad", "Action.Reports.IterationScheduling.EpicDependencies",
                        "Action.Reports.IterationScheduling.ProjectDependencies", "Action.Reports.ReleaseScheduling.EpicDependencies",
                        "Action.Reports.ReleaseScheduling.ProjectDependencies", "Action.Reports.Backlog.ProjectDependencies",
						"IdeasListPage",
						"IdeaForumListPage",
						"IdeaUserListPage",
						"MainMenu.Admin.Ideas",
						"ScheduleAdminPage",
						"ProjectAssignmentPage",
						"MemberRoleAdminPage",
						"ProjectRoleAdminPage",
						"TestSuiteAdminPage",
						"BuildListTypePage",
						"ConfigureAnalyticsIntegrationPage",
                        "CustomFieldsPage",
						"CustomListPage",
						"CustomColumnPage",
						"MainMenu.Admin.Fields",
						"GoalsPage", "GoalAssignmentPage",
						"ThemeAssignmentPage", "EpicsPage", 
						"RequestsPlanningPage", "TemplatesPage",
						"ReleaseForecastingPage", "TeamAssignmentPage",
						"MemberPlanningPage", "MemberTrackingPage",
						"IterationCapacityPage", "RegressionTestPage", "RegressionPlanningPage",
						"EpicBoardPage", "CumulativeFlowTrendEpicPage", "ProjectDashboardPage",
						"ProjectSummaryPage", "ProgramListPage", "ProjectScopeChangePage",
						"ProgramPredictabilityPage", "ThemeDashboardPage", "ProjectRoadmapPage",
						"ThemeRoadmapPage", "ExternalTestTrendPage", "IterationDashboardPage", "ChangeSetListPage",
						"MemberDashboardPage", "MemberGroupDashboardPage", "MemberLoadPage", "IterationEstimatePage",
						"IterationLoadPage", "EstimationAccuracyPage", "MemberListPage", "EffortTrendPage",
						"TeamEstimateTrendPage", "TeamTestTrendPage", "TeamBurndownPage", "ActiveUsersTrendPage",
						"DetailRoadmapPage", "ProjectVelocityPage", "StatusVelocityPage", "PriorityVelocityPage",
						"CategoryVelocityPage", "RiskVelocityPage", "ThemeListPage", "IssueListPage",
						"IssueActivity", "EpicBubbleChartPage", "RoadmappingPage","DeliveryStreamPage",
						"AdministerPublicationsPage", "DeliveryInsightsPage", "DependencyBoardPage"
					});
		}

		/// <summary>
		/// LicensingSettings uses this value as the starting MaxAllowedActiveUsers. It stays 0 when
		/// no license is found or the license's seat value fails to parse. With a limit of 0, the
		/// LimitActiveUsers check holds for any change that raises the count, since every count is
		/// at least 0.
		/// </summary>
		public override int DefaultMaxAllowedActiveUsers { get { return 0; } }
	}
}
