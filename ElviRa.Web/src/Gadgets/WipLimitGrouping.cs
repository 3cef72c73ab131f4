/*
 * A named group of consecutive columns with a limit, defined by where the first and last of its
 * Oids sit in a column list. The validity checks and span counts all look up those two ends in the
 * list they are given. AdjustIncludedColumns then replaces Oids with the full run of columns
 * between the two ends.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets {
    [System.Serializable]
    public class WipLimitGrouping {
        private int? _limit;
        public IEnumerable<string> Oids { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// An unset limit reads as 0, so the getter never returns null.
        /// </summary>
        public int? Limit { get => _limit ?? 0;
            set => _limit = value; }
        public int PivotItemsToSpan { get; private set; }

        public static WipLimitGrouping EmptyWipLimitGroup(string oid) {
            return new WipLimitGrouping() {
                Oids = new[] { oid },
                Limit = 0,
                Name = string.Empty
            };
        }

        public WipLimitGrouping() {
            Oids = new List<string>();
        }

        /// <summary>
        /// With columns [a,b,c,d] and Oids [b,d], the start is 1 and the span is 3, giving [b,c,d].
        /// An invalid group yields an empty list.
        /// </summary>
        public List<string> IOids(List<string> columns) =>
            IsValidGroup(columns) ? columns.ToList().GetRange(StartIndex(columns), NumberOfColumnsToSpan(columns)) .ToList() : new List<string>();

        public void AdjustIncludedColumns(List<string> columns) => Oids = IOids(columns).Select(oid => oid);

        public bool IsValidGroup(List<string> columns) {
            if (IsEmpty()) return false;
            if (!HasValidColumns(columns)) return false;
            if (!IsInOrder(columns)) return false;
            if (NumberOfColumnsToSpan(columns) < 0) return false;

            return true;
        }

        private bool HasValidColumns(List<string> columns) => StartIndex(columns) != -1 && EndIndex(columns) != -1;

        private int EndIndex(List<string> columns) => columns.IndexOf(x => x == Oids.Last());

        private int StartIndex(List<string> columns) => columns.IndexOf(x => x == Oids.First());

        private bool IsInOrder(List<string> columns) => StartIndex(columns) <= EndIndex(columns);

        public int NumberOfColumnsToSpan(List<string> columns) {
            if (IsEmpty()) return 0;
            if (!IsInOrder(columns)) return 0;
            // As a side effect, this also stores the span in PivotItemsToSpan.
            PivotItemsToSpan = (EndIndex(columns) - StartIndex(columns)) + 1;
            return PivotItemsToSpan;
        }

        /// <summary>
        /// A group also counts as empty when every one of its Oids is null or whitespace.
        /// </summary>
        public bool IsEmpty() => Oids.Count() < 1 || Oids.All(string.IsNullOrWhiteSpace);
    }
}
