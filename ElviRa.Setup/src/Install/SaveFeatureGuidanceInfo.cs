/*
 * Queues one config write. The bool is stored as "True" or "False".
 */
namespace ElviRa.Setup.Install
{
    public class SaveFeatureGuidanceInfo : SetSystemConfigTableValues
    {
        public SaveFeatureGuidanceInfo(string dbName, object cn, bool enabled) : base("Feature Guidance")
        {
            AddConfigEntry(dbName, cn, "FeatureGuidance.Enabled", enabled);
        }
    }
}
