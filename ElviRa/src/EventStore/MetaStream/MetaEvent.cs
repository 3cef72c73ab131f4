/*
 * Data shapes of a meta event, serialized with Newtonsoft.Json: a body saying who changed which
 * asset, when, and with what changes, and headers with project, version and timing. StreamRevision
 * is kept off the JSON and set separately by whoever reads or writes the stream.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.MetaStream {
    public class MetaEvent {
        public const int Version = 1;

        public MetaEventBody Body { get; set; }
        public MetaEventHeaders Headers { get; set; }

        [JsonIgnore]
        public int StreamRevision { get; set; }
    }

    public class MetaEventHeaders {
        public string Project { get; set; }
        public int Version { get; set; }
        public long RetrievalTime { get; set; }
        public long AttrSelectionTime { get; set; }
        /// <summary>
        /// The legacy helper leaves GUID and SourceStream unset.
        /// </summary>
        public Guid GUID { get; set; }
        public string SourceStream { get; set; }
    }

    public class MetaEventBody {
        private DateTime _timestamp;

        public string Member { get; set; }
        public string EventType { get; set; }
        public string Asset { get; set; }
        public string AssetType { get; set; }
        public bool HasPrior { get; set; }
        public ICollection<MetaChange> Changes { get; set; }

        public DateTime Timestamp {
            get { return _timestamp; }
            // Every assignment, including Newtonsoft's during deserialization, goes through
            // MustBeUtc before the value is stored.
            set {
                value.MustBeUtc();
                _timestamp = value;
            }
        }
    }

    /// <summary>
    /// Single-valued updates fill both the New and Old fields; multivalue Added and Removed entries
    /// use only the New fields, holding the added or the removed value.
    /// </summary>
    public class MetaChange {
        public string Name { get; set; }
        public ChangeVerb Change { get; set; }
        public string NewValue { get; set; }
        public string NewDisplayValue { get; set; }
        public string OldValue { get; set; }
        public string OldDisplayValue { get; set; }
        public bool MomentChange { get; set; }
        public bool IsOid { get; set; }
    }
}
