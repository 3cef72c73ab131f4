using ElviRa.EventTracing;

namespace ElviRa.Web.EventTracing
{
    /// <summary>
    /// The monitoring transaction of the current request; context added here goes to the
    /// telemetry transaction and span (TelemetryTransactionTrace).
    /// </summary>
    public class TransactionTrace
    {
        public void AddContext(string key, object value)
        {
            TelemetryTransactionTrace.AddContext(key, value);
        }
    }
}
