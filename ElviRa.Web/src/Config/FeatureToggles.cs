/*
 * Builds read-only snapshots of feature flags from app settings and lets them be replaced at
 * runtime. FeatureTogglesManager starts from ConfigurationManager.AppSettings. Update merges the
 * changed keys into a copy under a lock, builds a new FeatureToggles and then swaps both static
 * references. GetInstance reads without locking and returns whichever snapshot is current; each
 * snapshot's get-only properties keep the values read when it was built. IsFeatureEnabled maps
 * short feature names to those properties so request filters can look up a flag by name.
 */
using System;
using System.Collections.Specialized;
using ElviRa.Utility;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Config
{
    // Holds configured Feature Toggles as a single configured instance rather than a set of static configs
    public static class FeatureTogglesManager
    {
        /// <summary>
        /// Serialises concurrent Update calls so that two merges can't each start from the same old
        /// settings and lose one another's keys.
        /// </summary>
        private static readonly object _lock = new object();
        private static NameValueCollection _currentSettings = System.Configuration.ConfigurationManager.AppSettings;
        /// <summary>
        /// Built when the class is first used, from the process's app settings as they stood at
        /// that moment.
        /// </summary>
        private static FeatureToggles _currentInstance = new FeatureToggles(_currentSettings);

        // allows for runtime updates of the settings by building a new instance
        public static void Update(NameValueCollection updates)
        {
            lock (_lock)
            {
                // Copies the current settings so the collection behind the live snapshot is never
                // mutated while readers may be using it.
                var settings = new NameValueCollection(_currentSettings);
                foreach (var key in updates.AllKeys)
                {
                    // Set replaces any existing value for the key. For example, current {A=1, B=2}
                    // plus update {B=5} gives {A=1, B=5}.
                    settings.Set(key, updates[key]);
                }
                // The new instance is built before either field is assigned, so a constructor
                // exception leaves the previous settings and snapshot in place.
                var instance = new FeatureToggles(settings);

                _currentSettings = settings;
                _currentInstance = instance;
            }
        }

        /// <summary>
        /// No lock is taken, so a caller may get the snapshot from just before a concurrent Update.
        /// A caller that holds onto the instance keeps its old values after later updates.
        /// </summary>
        public static FeatureToggles GetInstance()
        {
            return _currentInstance;
        }
    }

    public class FeatureToggles
    {
        /// <summary>
        /// Reads no settings: every flag is false, BoardCardLimit is 0 and OKRLink is null.
        /// </summary>
        public FeatureToggles() { }

        public FeatureToggles(NameValueCollection settings)
        {
            var reader = new ConfigurationReader(settings);
            AreWebhooksEnabled = reader.GetBool("AreWebhooksEnabled", true);
            CanAlwaysAddFromDetailsPage = reader.GetBool("CanAlwaysAddFromDetailsPage", false);
            IsFontSizeSelectionEnabled = reader.GetBool("IsFontSizeSelectionEnabled", false);
            IsRealtimeUpdatesEnabled = reader.GetBool("IsRealtimeUpdatesEnabled",true);
            IsRequiredAtCloseEnabled = reader.GetBool("IsRequiredAtCloseEnabled", true);
            QueryKeyValidationEnabled = reader.GetBool("QueryKeyValidationEnabled",true);
            IsNewBoardEnabled = reader.GetBool("IsNewBoardEnabled",true);
            // Defaults to Int32.MaxValue when the key is absent.
            BoardCardLimit = reader.GetInt("BoardCardLimit", Int32.MaxValue);
            IsMultiCardSelectEnabled = reader.GetBool("IsMultiCardSelectEnabled", true);
            IsCashierEnabled = reader.GetBool("IsCashierEnabled", true);
            AreGuestCollaboratorsEnabled = reader.GetBool("AreGuestCollaboratorsEnabled", false);
            IsEstimablyEnabled = reader.GetBool("IsEstimablyEnabled", true);
            // The property is read from the key "LlmServiceAvailable", not from a key with the
            // property's own name.
            IsAIEnabled = reader.GetBool("LlmServiceAvailable", false);
            IsFeatureGuidanceEnabled = reader.GetBool("IsFeatureGuidanceEnabled", true);
            IsPublishingEnabled = reader.GetBool("IsPublishingEnabled", true);
            AreApplicationGrantsEnabled = reader.GetBool("AreApplicationGrantsEnabled", true);
            // These two flags also use keys unlike their property names:
            // "ElviRa.Module.SlackIntegration.Enabled" and "IsSMTPConfigurationEnabled".
            IsSlackIntegrationEnabled = reader.GetBool("ElviRa.Module.SlackIntegration.Enabled", true);
            IsEmailConfigurationEnabled = reader.GetBool("IsSMTPConfigurationEnabled", true);
            OKRLink = reader.GetString("OKRLink", "https://okr.example/");
            IsOKRLinkEnabled = reader.GetBool("IsOKRLinkEnabled", false);
            // These two go through Configuration.GetBool, not the reader, so the settings passed
            // to this constructor, including values merged by Update, don't feed them.
            IsContinuumFeaturesEnabled = Configuration.GetBool("IsContinuumFeaturesEnabled", false);
            IsIntelligenceDashboardEnabled = Configuration.GetBool("IsIntelligenceDashboardEnabled", false);
            IsOKRMigrated = reader.GetBool("IsOKRMigrated", false);
            IsClassicPortfolioTreeEnabled = reader.GetBool("IsClassicPortfolioTreeEnabled", false);
            IsTeamSchedulingEnabled = reader.GetBool("IsTeamSchedulingEnabled", false);
            IsLegacyProjectWorkspaceEnabled = reader.GetBool("IsLegacyProjectWorkspaceEnabled", false);
        }

        public string OKRLink { get; }
        public bool IsOKRLinkEnabled { get; }
        public bool IsOKRMigrated { get; }

        public bool IsFontSizeSelectionEnabled { get; }
        public bool AreWebhooksEnabled { get; }
        public bool CanAlwaysAddFromDetailsPage { get; }
        public bool IsRealtimeUpdatesEnabled { get; }
        public bool IsRequiredAtCloseEnabled { get; }
        public bool QueryKeyValidationEnabled { get; }
        public bool IsNewBoardEnabled { get; }
        public int BoardCardLimit { get; }
        public bool IsMultiCardSelectEnabled { get; }
        public bool IsCashierEnabled { get; }
        public bool AreGuestCollaboratorsEnabled { get; }
        public bool IsEstimablyEnabled { get; }
        public bool IsAIEnabled { get; }

        /// <summary>
        /// Computed on every access from feature visibility, not from the settings snapshot.
        /// </summary>
        public bool IsAIEnabledAtSystemLevel => VisibilityExtensions.IsFeatureVisible("AI");

        public bool IsFeatureGuidanceEnabled { get; }
        public bool IsPublishingEnabled { get; }
        public bool AreApplicationGrantsEnabled { get; }
        public bool IsSlackIntegrationEnabled { get; }
        public bool IsEmailConfigurationEnabled { get; }
        public bool IsIntelligenceDashboardEnabled { get; }
        /// <summary>
        /// Has no key of its own; it always equals IsSlackIntegrationEnabled.
        /// </summary>
        public bool ArePushNotificationsEnabled => IsSlackIntegrationEnabled;
        public bool IsContinuumFeaturesEnabled { get; }
        public bool IsClassicPortfolioTreeEnabled { get; }
        public bool IsTeamSchedulingEnabled { get; }
        public bool IsLegacyProjectWorkspaceEnabled { get; }

        /// <summary>
        /// The match is case-sensitive, and any name not listed falls to the default and returns
        /// true. For example, "Webhooks" returns AreWebhooksEnabled, while "webhooks" or "Boards"
        /// returns true.
        /// </summary>
        public bool IsFeatureEnabled(String featureName)
        {
            switch (featureName)
            {
                case "GuestCollaborators":
                    return AreGuestCollaboratorsEnabled;

                case "Estimably":
                    return IsEstimablyEnabled;

                case "AI":
                    return IsAIEnabled;

                case "FeatureGuidance":
                    return IsFeatureGuidanceEnabled;

                case "Publishing":
                    return IsPublishingEnabled;

                case "ApplicationGrants":
                    return AreApplicationGrantsEnabled;

                case "Webhooks":
                    return AreWebhooksEnabled;

                case "PushNotifications":
                    return ArePushNotificationsEnabled;

                case "EmailConfiguration":
                    return IsEmailConfigurationEnabled;

                case "IsRequiredAtCloseEnabled":
                    return IsRequiredAtCloseEnabled;

                case "ContinuumFeatures":
                    return IsContinuumFeaturesEnabled;
                    
                case "IntelligenceDashboard":
                    return IsIntelligenceDashboardEnabled;

                case "TeamScheduling":
                    return IsTeamSchedulingEnabled;

                case "IsLegacyProjectWorkspaceEnabled":
                    return IsLegacyProjectWorkspaceEnabled;

                default:
                    return true;
            }
        }
    }

}
