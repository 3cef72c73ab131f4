/*
 * Keeps named positive integer thresholds, which can be serialized to JSON and enumerated as
 * key/value pairs. Every write goes through the indexer. Setting a value of zero or less removes
 * the key, and reading a missing key returns 0, so an absent entry and a zero entry look the same
 * to callers. Add merges entries into the existing set, while Override clears it first.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Config
{
    public class Thresholds : IJsonSerializable, IEnumerable
    {
        private readonly IDictionary<string, int> _data;

        public Thresholds()
        {
            _data = new Dictionary<string, int>();
        }

        public Thresholds(Thresholds thresholds)
        {
            // Copies the source dictionary, so later changes to either object don't affect the
            // other.
            _data = new Dictionary<string, int>(thresholds._data);
        }

        public void Add(IDictionary thresholds)
        {
            if(thresholds != null)
            {
                foreach(DictionaryEntry threshold in thresholds)
                {
                    // Each key is cast to string, so a dictionary with non-string keys throws
                    // InvalidCastException partway through, leaving the earlier entries already
                    // applied.
                    this[(string)threshold.Key] = threshold.Value.OrElse(0);
                }
            }
        }

        public void Override(IDictionary thresholds)
        {
            _data.Clear();
            Add(thresholds);
        }

        public int this[string key]
        {
            get
            {
                // TryGetValue leaves value at 0 when the key is missing.
                _data.TryGetValue(key, out var value);
                return value;
            }
            set
            {
                // For example, this["Blocked"] = 0 or -3 deletes "Blocked" instead of storing it.
                if(value <= 0)
                {
                    _data.Remove(key);
                    return;
                }
                _data[key] = value;
            }
        }

        void IJsonSerializable.Serialize(JsonWriter writer)
        {
            writer.Write(_data);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerates the stored KeyValuePair<string, int> entries.
            return _data.GetEnumerator();
        }
    }
}
