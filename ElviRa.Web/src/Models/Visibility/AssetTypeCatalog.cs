/*
 * Lists asset type tokens in two sets, global and project-level. Each read builds a new array, so
 * callers never share a copy, and because the collections are arrays, Add and Remove throw.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Visibility
{
    public class AssetTypeCatalog
    {
        public static ICollection<string> GlobalAssetTypeTokens =>
            new[]
            {
                "Member",
                "Timebox",
                "ChangeSet",
                "Scope",
                "OkrObjective",
                "KeyResult",
                "OkrSession",
                "ValueStream"
            };

        /// <summary>
        /// RequiredFieldConfigurationService combines this list with the global one.
        /// </summary>
        public static ICollection<string> ProjectAssetTypeTokens =>
            new[]
            {
                "Defect",
                "Environment",
                "StrategicTheme",
                "Epic",
                "Goal",
                "Issue",
                "Phase",
                "RegressionPlan",
                "RegressionSuite",
                "RegressionTest",
                "Request",
                "Story",
                "Task",
                "Test",
                "TestSet",
                "Theme"
            };
    }
}
