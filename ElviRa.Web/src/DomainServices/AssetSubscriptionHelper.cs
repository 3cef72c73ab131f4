/*
 * Builds the fixed list of asset types whose change events can be subscribed to. Each name is
 * resolved through the global meta model once, when the class is first used.
 */
using System.Linq;
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
    public static class AssetSubscriptionHelper {
        public static IAssetType[] NotifyableTypes { get; }

        static AssetSubscriptionHelper() {
            NotifyableTypes = new[] {
                "Epic", "Story", "Defect", "Task", "Test", "Request", "Issue", "Theme", "Goal", "Retrospective", "RegressionTest",
                "RegressionPlan", "RegressionSuite", "TestSet", "StrategicTheme"
            }
                .Select(t => Global.MetaModel.GetAssetType(t)).ToArray();
        }
    }
}
