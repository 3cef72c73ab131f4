/*
 * Builds the Enterprise license profile as a single shared instance. The
 * EnterpriseLicenseManagerBase constructor runs first, and this constructor then appends its own
 * denials and adds configuration values. Any name not listed in a dimension stays licensed.
 */
namespace ElviRa.Licensing.Managers
{
	public sealed class EnterpriseLicenseManager : EnterpriseLicenseManagerBase
	{
		private EnterpriseLicenseManager()
		{
			Deny(LicenseDimension.Gadget, "/Widgets/Lists/MyHomePlanningRoomsList");

			// These include every asset name that the Ideas and RegressionTesting feature classes
			// grant.
			Deny(LicenseDimension.AssetType, "RegressionPlan", "RegressionTest", "RegressionSuite", "Environment", "TestSet",
				"Idea", "IdeaChangeSet", "IdeaStatus", "IdeaComment", "IdeaCategory", "IdeaForum", "IdeaUser", "IdeasUserCache",
				"PlanningRoom", "StrategicTheme", "Budget", "Allocation", "Milestone");

			// Named denials like these can also be added after construction through
			// DenyNamedFeature.
			Deny(LicenseDimension.Named, "RegressionTesting", "Analytics", "EpicDashboard", "Visualization", "EnforceTrialExpiration", "Publishing",
				"ScorecardSelectiveBreakdown", "Budgets", "ReleaseBoard", "ConversationsHidden", "DeliveryInsights");

			Deny(LicenseDimension.ActionItem, "Action.Reports.ProjectDependencies", "Action.Reports.EpicDependencies");

			Deny(LicenseDimension.Column, "ConversationsHidden");

			Deny(LicenseDimension.ColumnTerm, "Member.ConversationsHidden");

			Deny(LicenseDimension.MenuItem, "RegressionTestPage", "RegressionPlanningPage", "IdeasListPage", "IdeaForumListPage", "IdeaUserListPage", "MainMenu.Admin.Ideas", 
				"ConfigureAnalyticsIntegrationPage", 
				"EpicBoardPage", "CumulativeFlowTrendEpicPage", "EpicBubbleChartPage", "RoadmappingPage", "ProcessMenu.Planning.PortfolioPlanning");

			// _licenseConfig is a Dictionary, so Add throws on a key the base constructor already
			// added. For example, DefaultDefaultRole must not be added again here.
			_licenseConfig.Add(ConfigurationKey.GettingStartedView, "general-getting-started");
			_licenseConfig.Add(ConfigurationKey.AdminOverviewView, "enterprise-admin-overview");
			// This value is pipe-separated, while QualifyingLandingPageNames below is
			// comma-separated.
			_licenseConfig.Add(ConfigurationKey.ExcludedSqlFolders, "Sql2k.Ultimate|Sql2k.Team|Sql2k.Catalyst");
			_licenseConfig.Add(ConfigurationKey.RequiredLandingPage, "EnterpriseLandingPage");
			_licenseConfig.Add(ConfigurationKey.QualifyingLandingPageNames, "TeamLandingPage,CatalystLandingPage");
		}

		/// <summary>
		/// The instance is created once when the class is initialized, and the private constructor
		/// keeps it the only one. A DenyNamedFeature call on it changes the result for every caller
		/// sharing it.
		/// </summary>
		public static readonly ILicenseManager Instance = new EnterpriseLicenseManager();
	}
}
