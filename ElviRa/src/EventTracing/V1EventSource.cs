/*
 * Base event source that writes each event through EventSource and also forwards it as a telemetry
 * event named after the source, with one attribute per event parameter plus its id and method
 * name. The constructor reflects once over the concrete type's methods carrying EventAttribute to
 * build that parameter metadata.
 */
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Reflection;

namespace ElviRa.EventTracing
{
    public abstract class V1EventSource : EventSource
    {
        private readonly EventMeta[] Meta;

        protected V1EventSource()
        {
            var type = GetType();
            Meta = (from method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    select new { method, attribute = method.GetCustomAttribute<EventAttribute>() }
                    into p
                    where p.attribute != null
                    select new EventMeta { EventId = p.attribute.EventId, Name = p.method.Name, Params = p.method.GetParameters() }).ToArray();
        }

        [NonEvent]
        protected void WriteEvent(int eventId, params object[] args)
        {
            TelemetryTransactionTrace.WriteEvent(Name, GetAttributes(eventId, args));
            base.WriteEvent(eventId, args);
        }

        private IEnumerable<KeyValuePair<string, object>> GetAttributes(int eventId, object[] args)
        {
            // Metadata is looked up by position eventId - 1, so event 1 reads the first entry;
            // args are then paired with parameter names by index.
            var meta = Meta[eventId - 1];

            return meta.Params
                .Select((p, i) => new KeyValuePair<string, object>(p.Name, args[i]))
                .Append(new KeyValuePair<string, object>("eventId", eventId))
                .Append(new KeyValuePair<string, object>("eventName", meta.Name))
                .ToList();
        }

        private struct EventMeta
        {
            public int EventId;
            public System.Reflection.ParameterInfo[] Params;
            public string Name;
        }
    }
}
