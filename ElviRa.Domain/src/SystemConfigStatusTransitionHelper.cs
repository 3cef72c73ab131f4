/*
 * Looks up four configured target statuses, for story, defect, test set and epic, from system
 * config data. Each property passes its fixed key to one shared lookup. That lookup reads the
 * value on every access, resolves the stored token to an Oid against the meta model, and falls
 * back to Oid.Null when FromToken gives null.
 */
using ElviRa.Meta;
using ElviRa.SystemConfig;

public class SystemConfigStatusTransitionHelper {
        private const string StoryStatusConfigKey = "QuickActions.StatusChangeTransition.TaskOrTest.StoryStatus";
        private const string DefectStatusConfigKey = "QuickActions.StatusChangeTransition.TaskOrTest.DefectStatus";
        private const string TestSetStatusConfigKey = "QuickActions.StatusChangeTransition.TaskOrTest.TestSetStatus";
        private const string EpicStatusConfigKey = "QuickActions.StatusChangeTransition.StoryOrDefectOrTestOrTestSet.EpicStatus";

        private readonly ISystemConfigData _configData;
        private readonly IMetaModel _meta;

        public string PrimaryWorkitemStatusAssetType = "StoryStatus";
        public string EpicStatusAssetType = "EpicStatus";

        public SystemConfigStatusTransitionHelper(IMetaModel meta, ISystemConfigData configData) {
            _meta = meta;
            _configData = configData;
        }

        /// <summary>
        /// Nothing is cached, so a changed config value takes effect on the next read.
        /// </summary>
        public ElviRa.Oid StoryStatus {
            get { return TransitionStatus(StoryStatusConfigKey); }
        }

        public ElviRa.Oid DefectStatus {
            get { return TransitionStatus(DefectStatusConfigKey); }
        }

        public ElviRa.Oid TestSetStatus {
            get { return TransitionStatus(TestSetStatusConfigKey); }
        }

        public ElviRa.Oid EpicStatus {
            get { return TransitionStatus(EpicStatusConfigKey); }
        }

        private ElviRa.Oid TransitionStatus(string configKey) {
            return ParseOidFromConfigKey(configKey, _configData);
        }

        private ElviRa.Oid ParseOidFromConfigKey(string statusConfigKey, ISystemConfigData data) {
            var configValue = data[statusConfigKey];

            // Returning Oid.Null instead of null lets callers compare the result without a null
            // check.
            return ElviRa.Oid.FromToken(configValue, _meta) ?? ElviRa.Oid.Null;
        }
    }
