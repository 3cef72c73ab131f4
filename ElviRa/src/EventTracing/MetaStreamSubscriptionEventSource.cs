/*
 * Records one event-processed lag measurement together with licensing, build and host context,
 * sending it through V1EventSource so it reaches both the event stream and transaction telemetry.
 */
using System.Diagnostics.Tracing;
using System.Reflection;
using System.Web;
using ElviRa.Licensing;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventTracing
{
    [EventSource(Name = "V1-EventSource-MetaSubscription")]
    public class MetaStreamSubscriptionEventSource : V1EventSource
    {
        [NonEvent]
        public void EventProcessed(double lagTimeinMinutes)
        {
            bool IsTrial = LicensingSettings.Current.IsTrial;
            string v1_edition = LicensingSettings.Edition.ToString();
            string v1_version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string instance = HttpRuntime.AppDomainAppVirtualPath.WithoutLeading('/');
            string server = System.Environment.MachineName.ToString();
            EventProcessed(lagTimeinMinutes, IsTrial, v1_edition, v1_version, instance, server);
        }

        [Event(1)]
        public void EventProcessed(double lagTimeinMinutes, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName)
        {
            WriteEvent(1, new object[] { lagTimeinMinutes, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName });
        }
    }
}
