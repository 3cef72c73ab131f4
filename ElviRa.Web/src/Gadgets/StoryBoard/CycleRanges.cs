/*
 * Holds board cycle ranges keyed by attribute-definition token and writes them as one JSON object
 * of key to range. Missing or incomplete ranges are represented by a range whose ends are both the
 * null Oid token and whose threshold is 0.
 */
using System;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Utility;

namespace ElviRa.Web.Gadgets.StoryBoard {
    [Serializable]
    public class CycleRanges : IJsonSerializable {
        private readonly IDictionary<string, CycleRange> _cycleRanges;

        public CycleRanges() : this(new Dictionary<string, CycleRange>()) { }
        /// <summary>
        /// Copies the dictionary but shares the CycleRange objects with the source.
        /// </summary>
        public CycleRanges(CycleRanges copyFrom) : this(new Dictionary<string, CycleRange>(copyFrom._cycleRanges)) { }
        public CycleRanges(IDictionary<string, CycleRange> cycleRanges) {
            _cycleRanges = cycleRanges;
        }

        public IDictionary<string, CycleRange> Get() {
            return _cycleRanges;
        }

        public void Add(IAttributeDefinition key, string start, string end, int threshold) {
            // If either end is null the given threshold is dropped too; with the default
            // dictionary a repeated key makes Add throw.
            var range = start == null || end == null ? new CycleRange(Oid.Null.Token, Oid.Null.Token, 0) : new CycleRange(start, end, threshold);

            _cycleRanges.Add(key.Token, range);
        }

        public CycleRange Get(IAttributeDefinition currentProjectPivotRelation) {
            return Get(currentProjectPivotRelation.Token);
        }

        public CycleRange Get(string key) {
            CycleRange cycleRange;
            if(!_cycleRanges.TryGetValue(key, out cycleRange)) {
                // The fallback range is built on each call and not stored.
                return new CycleRange(Oid.Null.Token, Oid.Null.Token, 0);
            }

            return cycleRange;
        }

        public void Serialize(JsonWriter writer) {
            writer.StartObject();

            foreach(var pair in _cycleRanges) {
                writer.Write(pair.Key, pair.Value);
            }

            writer.FinishObject();
        }
    }

    public static class CycleRangesExtension {
        /// <summary>
        /// Unlike CycleRanges.Get(string), this returns null for a missing key.
        /// </summary>
        public static CycleRange Get(this IDictionary<string, CycleRange> ranges, string key) {
            CycleRange cycleRange;
            ranges.TryGetValue(key, out cycleRange);
            return cycleRange;
        }
    }
}
