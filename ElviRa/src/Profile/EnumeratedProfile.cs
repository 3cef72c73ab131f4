/*
 * Treats a profile as a numbered list. The profile's own value holds the item count as a decimal
 * string, and the items are children named prefix plus zero-based index ("Item0", "Item1" by
 * default). Adding a node raises the count and writes it back. The count is read once, at
 * construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using static System.FormattableString;

namespace ElviRa.Profile {
    public class EnumeratedProfile : IEnumerable<IProfile> {
        private readonly IProfile _baseprofile;
        private int _count;
        private readonly string _prefix;

        public EnumeratedProfile(IProfile baseprofile, string prefix) {
            _prefix = prefix;
            _baseprofile = baseprofile;
            var value = _baseprofile.Value;
            // NumberStyles.None accepts digits only, so a sign, whitespace or separators such as
            // "-1" or " 3" throw FormatException. A null value means zero items.
            if(value != null)
                _count = Int32.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
        }

        public EnumeratedProfile(IProfile baseprofile)
            : this(baseprofile, "Item") {
        }

        public bool Any() {
            return _count > 0;
        }

        private IProfile NodeAt(int index) {
            return _baseprofile[Invariant($"{_prefix}{index.ToString(CultureInfo.InvariantCulture)}")];
        }

        public IProfile AddNode() {
            // Increment returns the new count, and subtracting one gives the new node's index. For
            // example, with a count of 2 the node is Item2 and the count becomes 3.
            IProfile result  = NodeAt(Interlocked.Increment(ref _count) - 1);
            _baseprofile.Value = Invariant($"{_count.ToString(CultureInfo.InvariantCulture)}");
            return result;
        }

        public IEnumerator<IProfile> GetEnumerator() {
            // _count is read on every step, so nodes added while enumerating are included.
            for(int index = 0; index < _count; index++) {
                yield return NodeAt(index);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
