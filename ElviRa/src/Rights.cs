/*
 * Holds right names as string constants for viewing and editing work items, managing, owning
 * assets, the roadmap and milestones. Each value matches its constant's name, with EditRequests as
 * the one exception.
 */
namespace ElviRa
{
    public class Rights
    {
        public const string ViewScope = "ViewScope";
        public const string ViewThemes = "ViewThemes";
        public const string ViewStories = "ViewStories";
        public const string ViewTasks = "ViewTasks";
        public const string ViewTests = "ViewTests";
        public const string ViewActuals = "ViewActuals";
        public const string ViewIssues = "ViewIssues";
        public const string ViewRequests = "ViewRequests";
        public const string ViewDefects = "ViewDefects";
        public const string ViewRetrospectives = "ViewRetrospectives";
        public const string ViewGoals = "ViewGoals";
        public const string ViewCapacities = "ViewCapacities";
        public const string ViewRegressionTests = "ViewRegressionTests";

        public const string EditScope = "EditScope";
        public const string EditRoom = "EditRoom";
        public const string EditThemes = "EditThemes";
        public const string EditStories = "EditStories";
        public const string EditTasks = "EditTasks";
        public const string EditTests = "EditTests";
        public const string EditActuals = "EditActuals";
        public const string EditIssues = "EditIssues";
        /// <summary>
        /// The stored value is GeneralWrite rather than EditRequests, so a check against this
        /// constant compares against the GeneralWrite right.
        /// </summary>
        public const string EditRequests = "GeneralWrite";
        public const string EditDefects = "EditDefects";
        public const string EditRetrospectives = "EditRetrospectives";
        public const string EditGoals = "EditGoals";
        public const string EditCapacities = "EditCapacities";
        public const string EditRegressionTests = "EditRegressionTests";
        public const string EditStrategicThemes = "EditStrategicThemes";
        public const string EditBudgets = "EditBudgets";

        /// <summary>
        /// These three strings equal the like-named constants in Privileges.
        /// </summary>
        public const string ManageSchedules = "ManageSchedules";
        public const string ManageSecurity = "ManageSecurity";
        public const string ManageConfig = "ManageConfig";

        public const string OwnAssets = "OwnAssets";
        public const string ViewRoadmap = "ViewRoadmap";
        public const string EditRoadmap = "EditRoadmap";

        public const string IgnoreBaseRights = "IgnoreBaseRights";
        public const string EditMilestones = "EditMilestones";
    }
}
