namespace ElviRa.Licensing
{
	/// <summary>
	/// Converts from a local composition of configuration to a named feature permitting use in this application.
	/// </summary>
	public class NamedFeatures
	{
		/// <summary>
		/// Permits the specification of a member's preferences, set to unattainable to decommision the feature.
		/// </summary>
		public const string MemberPreferences = "MemberPreferences";
		/// <summary>
		/// Controls specification of templates, if set to an unattainable value will decommission the feature completely.
		/// </summary>
		public const string StoryTemplate = "StoryTemplate";

		/// <summary>
		/// Controls specification of templates, if set to an unattainable value will decommission the feature completely.
		/// </summary>
		public const string DefectTemplate = "DefectTemplate";

		/// <summary>
		/// Permits customization of grids.
		/// </summary>
		public const string GridCustomize = "GridCustomize";
		/// <summary>
		/// Permits editing of scheduled scopes or those in an immutable state.
		/// </summary>
		public const string CanChangeScopeSchedule = "Can Change Scope Schedule";

		/// <summary>
		/// Permits a schedule definition to be specified.
		/// </summary>
		public const string ContextTreeScheduleFilter = "ContextTreeScheduleFilter";

		/// <summary>
		/// Permits a custom storyboard to be specified.
		/// </summary>
		public const string StoryBoardCustomize = "StoryBoardCustomize";

		/// <summary>
		/// Permits a custom task board to be specified.
		/// </summary>
		public const string TaskBoardCustomize = "TaskBoardCustomize";

		/// <summary>
		/// Defines the methodology name identity.
		/// </summary>
		public const string MethodologyName = "MethodologyName";

		/// <summary>
		/// Enables regression testing.
		/// </summary>
		public const string RegressionTesting = "RegressionTesting";

		/// <summary>
		/// Hides conversations from users without this feature licensed.
		/// </summary>
		public const string ConversationsHidden = "ConversationsHidden";

		/// <summary>
		/// Enables Analytics reports.
		/// </summary>
		public const string Analytics = "Analytics";

		/// <summary>
		/// Enables advanced search functionality.
		/// </summary>
		public const string AdvancedSearch = "AdvancedSearch";

		/// <summary>
		/// Permits the Epic Dashboard widget to display.
		/// </summary>
		public const string EpicDashboard = "EpicDashboard";

		/// <summary>
		/// Permits the Discussion widget to be displayed in project roots, Value Streams, and Teams.
		/// </summary>
		public const string Conversations = "Conversations";

		/// <summary>
		/// Permits members to participate in project workspaces.
		/// </summary>
		public const string ProjectWorkspaces = "ProjectWorkspaces";

		/// <summary>
		/// Permits members to participate in team workspaces. Disallowing this will exclude workspaces from Scheduled relations.
		/// </summary>
		public const string TeamWorkspaces = "TeamWorkspaces";

		/// <summary>
		/// Picks the root scope from the XSD as the service layer ignores it.
		/// </summary>
		public const string SystemRootScope = "AllProjectsNavigatorNode";

		/// <summary>
		/// Permits use of the reorderable MyWork configuration.
		/// </summary>
		public const string MyWorkCustomize = "MyWorkCustomize";

		/// <summary>
		/// Permits use of MyWork filters for edit or view functions.
		/// </summary>
		public const string MyWorkOwnersFilter = "MyWorkOwnersFilter";

		/// <summary>
		/// Enables option to control tracking level for a scope.
		/// </summary>
		public const string TrackingLevel = "TrackingLevel";

		/// <summary>
		/// Enables the Visualization feature.
		/// </summary>
		public const string Visualization = "Visualization";


		/// <summary>
		/// Prevents developer from setting trial expiration date for test instances.
		/// </summary>
		public const string EnforceTrialExpiration = "EnforceTrialExpiration";

		/// <summary>
		/// Permits the use of the Publishing feature.
		/// </summary>
		public const string Publishing = "Publishing";

		/// <summary>
		/// Enables guest collaborator capabilities.
		/// </summary>
		public const string GuestCollaborators = "GuestCollaborators";

		/// <summary>
		/// Enables the Estimably feature.
		/// </summary>
		public const string Estimably = "Estimably";

		/// <summary>
		/// Enables the AI feature.
		/// </summary>
		public const string AI = "AI";

		/// <summary>
		/// Permits the use of the Scorecard feature.
		/// </summary>
		public const string Scorecard = "Scorecard";

		/// <summary>
		/// Permits the use of the selective breakdown feature.
		/// </summary>
		public const string ScorecardSelectiveBreakdown = "ScorecardSelectiveBreakdown";

		/// <summary>
		/// Permits the use of the Budgets feature.
		/// </summary>
		public const string Budgets = "Budgets";

		/// <summary>
		/// Permits the use of the BudgetAllocation feature tooltips.
		/// </summary>
		public const string BudgetAllocationToolTip = "BudgetAllocationToolTip";

		/// <summary>
		/// Permits the use of the Timesheet feature.
		/// </summary>
		public const string Timesheet = "Timesheet";

		/// <summary>
		/// Permits the use of the Release Board feature.
		/// </summary>
		public const string ReleaseBoard = "ReleaseBoard";

		/// <summary>
		/// Permits the use of the Feature Guidance feature.
		/// </summary>
		public const string FeatureGuidance = "FeatureGuidance";

		/// <summary>
		/// Permits the use of custom terminology set in env definitions file in.
		/// </summary>
		public const string TerminologyOverride = "TerminologyOverride";

		/// <summary>
		/// Defines the defect toggle.
		/// </summary>
		public const string ToggleDefect = "ToggleDefect";

		/// <summary>
		/// Defines the conversation licensing.
		/// </summary>
		public const string ToggleConversations = "ToggleConversations";

		/// <summary>
		/// Permits the use of Budgets by Swag option.
		/// </summary>
		public const string BudgetBySwag = "BudgetBySwag";

		/// <summary>
		/// Permits the use of Iteration Planning Board option.
		/// </summary>
		public const string IterationPlanningBoard = "IterationPlanningBoard";

		/// <summary>
		/// Delivery Insights option.
		/// </summary>
		public const string DeliveryInsights = "DeliveryInsights";

		/// <summary>
		/// Commit Stream option on Delivery Insights
		/// </summary>
		public const string CommitStream = "CommitStream";
	}
}
