/*
 * Sends attributes, custom events and exceptions to both the New Relic agent's current transaction
 * and the current OpenTelemetry span, so each call reaches the two backends together.
 */
using System;
using System.Collections.Generic;
using NewRelic.Api.Agent;
using OpenTelemetry.Trace;

namespace ElviRa.EventTracing
{
    public static class TelemetryTransactionTrace
    {
        public static void AddContext(string key, object value)
        {
            Agent.CurrentTransaction.AddCustomAttribute(key, value);
            // The span attribute is stored as a string; a null value stays null.
            Tracer.CurrentSpan.SetAttribute(key, value?.ToString());
        }

        public static void WriteEvent(string name, IEnumerable<KeyValuePair<string, object>> args)
        {
            NewRelic.Api.Agent.NewRelic.RecordCustomEvent(name, args);
            Tracer.CurrentSpan.AddEvent(name, new SpanAttributes( args));
        }

        public static void LogException(Exception exception)
        {
            NewRelic.Api.Agent.NewRelic.NoticeError(exception);
            Tracer.CurrentSpan.RecordException(exception);
        }

        /// <summary>
        /// The agent is fetched once, when the class is first initialized.
        /// </summary>
        private static readonly IAgent Agent = NewRelic.Api.Agent.NewRelic.GetAgent();
    }
}
