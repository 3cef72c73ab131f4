/*
 * Holds a board's layout as ordered column keys, ordered row keys and a sparse map from each
 * column-row pair to the cards in that cell. Callers add keys, then fill cells through the two-key
 * indexer; Count sums the cards in all filled cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Gadgets {
    public class BoardTable {

        private readonly List<Asset> _columns = new List<Asset>();
        private readonly List<Asset> _rows = new List<Asset>();
        private readonly IDictionary<Pair<Asset, Asset>, AssetList> _values = new Dictionary<Pair<Asset, Asset>, AssetList>();

        public int Count {
            get { return _values.Values.Sum(assetList => assetList.Count); }
        }

        public IList<Asset> ColumnKeys {
            // Returns a read-only view, so keys can be added only through the Add methods.
            get { return _columns.AsReadOnly(); }
        }

        public IList<Asset> RowKeys {
            get { return _rows.AsReadOnly(); }
        }

        public void AddColumnKey(Asset column) {
            _columns.Add(column);
        }

        public void AddRowKey(Asset row) {
            _rows.Add(row);
        }

        private static Pair<Asset, Asset> MakeKey(Asset column, Asset row) {
            return new Pair<Asset, Asset>(column, row);
        }

        /// <summary>
        /// The getter returns null for a cell never set, and the setter replaces any existing list.
        /// </summary>
        public AssetList this[Asset column, Asset row] {
            get {
                AssetList result;
                _values.TryGetValue(MakeKey(column, row), out result);
                return result;
            }
            set { _values[MakeKey(column, row)] = value; }
        }
    }
}
