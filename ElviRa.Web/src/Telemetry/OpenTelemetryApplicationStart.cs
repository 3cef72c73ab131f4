/*
 * Registers OpenTelemetry's TelemetryHttpModule through WebActivatorEx before the application
 * starts, but only when OpenTelemetryConfig.IsEnabled is true.
 */
using System.Web;
using OpenTelemetry.Instrumentation.AspNet;

[assembly: WebActivatorEx.PreApplicationStartMethod(typeof(ElviRa.Web.Telemetry.OpenTelemetryApplicationStart), "Start")]

namespace ElviRa.Web.Telemetry
{
    public static class OpenTelemetryApplicationStart
    {
        public static void Start()
        {
            if(OpenTelemetryConfig.IsEnabled)
            {
                HttpApplication.RegisterModule(typeof(TelemetryHttpModule));
            }
        }
    }
}
