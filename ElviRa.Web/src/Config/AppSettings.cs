/*
 * Exposes the web application's configuration values as typed static properties, each reading one
 * Configuration key and supplying its own default. Properties with initializers are read once,
 * when their class is initialized, and stay fixed for the process. Properties with get bodies read
 * and convert the value again on every access, such as turning seconds or minutes into
 * milliseconds. The nested Platform classes group the endpoints and credentials for each external
 * integration, and each one initializes separately from AppSettings.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Config
{
    internal static class AppSettings
    {
        // Requests/Operations
        public static bool RunSilent { get; } = Configuration.GetBool("RunSilent", false);

        // Legacy
        public static bool InsecureLegacyRestJsonpEnabled { get; } = Configuration.GetBool("InsecureLegacyRestJsonpEnabled", false);

        // Asset Lookup
        public static int AssetLookupMaxResults
        {
            get
            {
                // Zero is kept as a valid limit; only negative values fall back to 50.
                var result = Configuration.GetInt("AssetLookupMaxResults", 50);
                return result >= 0 ? result : 50;
            }
        }

        // TeamRoom operation
        public static bool IsRoomPollingEnabled { get; } = Configuration.GetBool("IsRoomPollingEnabled", true);
        public static OidCollection PollingEnabledTeamRoomOids
        {
            get
            {
                // A missing setting passes null to OidCollection; the getter re-reads and
                // re-parses on every access.
                var rawString = Configuration.GetString("PollingEnabledTeamRoomOids", null);
                // The meta model is resolved from the service locator on each access, so the
                // locator must be configured before this getter is first read.
                return new OidCollection(rawString, Locator.Resolve<IMetaModel>());
            }
        }
        public static int RoomPollingInterval
        {
            get
            {
                // The key includes the unit suffix literally; 60 seconds becomes 60000 ms, and
                // values above about 2147483 seconds overflow int.
                var intervalInSeconds = Configuration.GetInt("RoomPollingInterval(Seconds)", 60);
                return intervalInSeconds * 1000;
            }
        }
        public static int RoomPollingInactiveTimeout
        {
            get
            {
                // Minutes to milliseconds: the default 3 gives 180000.
                var intervalInMinutes = Configuration.GetInt("RoomPollingInactiveTimeout(Minutes)", 3);
                // The minutes value is scaled as given, so 0 yields 0, and anything above 35791
                // minutes exceeds the int range.
                return intervalInMinutes * 60000;
            }
        }

        // TeamRoom2
        private static string ROOMS2_VERSION_INCREMENT = "v0";
        /// <summary>
        /// Static initializers run in textual order, so ROOMS2_VERSION_INCREMENT must stay declared
        /// above this property; moved below it, the field would still be null here and the
        /// interpolated default would lose its suffix.
        /// </summary>
        public static string Rooms2UiUrl { get; }
            = Configuration.GetString("Rooms2UiUrl", $"https://rooms.example/production/{ROOMS2_VERSION_INCREMENT}");
        public static string Rooms2UiDevUrl { get; }
            = Configuration.GetString("Rooms2UiDevUrl", "");

        // Features
        public static bool IsFeatureToggleAPIEnabled { get; } = Configuration.GetBool("IsFeatureToggleAPIEnabled", false);

        /// <summary>
        /// Entries are split on commas only and not trimmed, so "A, B" yields " B" with a leading
        /// space.
        /// </summary>
        public static string[] DisabledExperimentalFeatures
        {
            get
            {
                var disabled = Configuration.GetString("DisabledExperimentalFeatures", null);
                // An absent key gives an empty array rather than null, so callers can iterate
                // without a null check; a key that is present but empty yields one empty entry.
                return disabled != null
                    ? disabled.Split(',')
                    : new List<string>().ToArray();
            }
        }

        /// <summary>
        /// These initializers run once, on first use of the class, so configuration changes need an
        /// app restart to take effect.
        /// </summary>
        public static Url PlatformApiUrl { get; } = new Url(Configuration.GetString("PlatformApiUrl", null));

        /// <summary>
        /// Each nested class has its own type initializer, separate from AppSettings, so its keys
        /// are read no later than the first access to one of its own members.
        /// </summary>
        public static class Platform
        {
            public static class CommitStream
            {
                public static bool Enabled { get; } = Configuration.GetBool("Platform.CommitStream.Enabled", false);
                public static string Token { get; } = Configuration.GetString("Platform.CommitStream.Token", string.Empty);
                public static string BearerToken { get; } = Configuration.GetString("Platform.CommitStream.BearerToken", string.Empty);
                /// <summary>
                /// The Url is built during type initialization, so any exception from its
                /// constructor surfaces as a TypeInitializationException on first access to
                /// CommitStream.
                /// </summary>
                public static Url IdentityUrl { get; } = new Url(Configuration.GetString("Platform.CommitStream.IdentityUrl", string.Empty));
                public static string ClientId { get; } = Configuration.GetString("Platform.CommitStream.ClientId", string.Empty);
                public static string ClientSecret { get; } = Configuration.GetString("Platform.CommitStream.ClientSecret", string.Empty);
                public static string GlobalStreamId { get; }
                    = Configuration.GetString("Platform.CommitStream.GlobalStreamId", string.Empty);
                /// <summary>
                /// This is the only CommitStream setting with a non-empty default, and that default
                /// is a relative path.
                /// </summary>
                public static string ProxyUrl { get; }
                    = Configuration.GetString("Platform.CommitStream.ProxyUrl", "api/platform");
            }

            /// <summary>
            /// The keys here use an LlmService prefix instead of following the nested class path,
            /// as the CommitStream and Markdown keys do.
            /// </summary>
            public static class Llm
            {
                /// <summary>
                /// Reads the same key as FeatureToggles.IsAIEnabled, so both report the same
                /// configured value.
                /// </summary>
                public static bool Available { get; } = Configuration.GetBool("LlmServiceAvailable", false);

                public static Url IdentityUrl { get; } = new Url(Configuration.GetString("LlmServiceAiIdentityUrl", string.Empty));
                public static string ClientId { get; } =
                    Configuration.GetString("LlmServiceClientId", string.Empty);
                public static string ClientSecret { get; }
                    =Configuration.GetString("LlmServiceClientSecret", string.Empty);

                public static string Token { get; } = Configuration.GetString("LlmServiceToken", string.Empty);
                public static string BearerToken { get; } = Configuration.GetString("LlmServiceBearerToken", string.Empty);
                /// <summary>
                /// AppName is the only Llm setting with a non-empty default.
                /// </summary>
                public static string AppName { get; } = Configuration.GetString("LlmServiceAppName", "agility/sage");
            }
            public static class Markdown
            {
                public static bool Enabled { get; } = Configuration.GetBool("Platform.Markdown.Enabled", false);
                public static Url IdentityUrl { get; }
                    = new Url(Configuration.GetString("Platform.Markdown.IdentityUrl", string.Empty));
                public static string ClientId { get; }
                    = Configuration.GetString("Platform.Markdown.ClientId", string.Empty);
                public static string ClientSecret { get; }
                    = Configuration.GetString("Platform.Markdown.ClientSecret", string.Empty);
                public static string Token { get; } = Configuration.GetString("Platform.Markdown.Token", string.Empty);
                public static string BearerToken { get; } = Configuration.GetString("Platform.Markdown.BearerToken", string.Empty);
                /// <summary>
                /// Unlike Llm.AppName, this AppName has no non-empty fallback.
                /// </summary>
                public static string AppName { get; } = Configuration.GetString("Platform.Markdown.AppName", string.Empty);
            }
        }

    }
}
