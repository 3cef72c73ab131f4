/*
 * Holds OpenTelemetry settings, read once from configuration when the class is first used. Both
 * flags default to false and the environment defaults to an empty string when their keys are
 * absent.
 */
using ElviRa.Utility;

namespace ElviRa.Web.Telemetry
{
    public static class OpenTelemetryConfig
    {
        /// <summary>
        /// nameof gives the simple names, so the key here is "OpenTelemetry.IsEnabled".
        /// </summary>
        public static bool IsEnabled = Configuration.GetBool(
            $"{nameof(OpenTelemetry)}.{nameof(IsEnabled)}",
            false
        );

        public static bool IsConsoleExporterEnabled = Configuration.GetBool(
            $"{nameof(OpenTelemetry)}.{nameof(IsConsoleExporterEnabled)}",
            false
        );

        public static string DeploymentEnvironment = Configuration.GetString(
                        $"{nameof(OpenTelemetry)}.deployment.environment",
                        string.Empty
                    );
    }
}
