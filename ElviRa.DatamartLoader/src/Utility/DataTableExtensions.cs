/*
 * Helpers over ADO.NET DataTables: turning each row into a new T through per-column setters,
 * finding rows by value, casting cells, and building name-to-ID maps or dictionaries from two
 * columns. Cells are read with a direct cast, so the requested type must match the stored type
 * exactly, and a DBNull cell cast to int or string throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElviRa.Morpheus.Utility {
    public static class DataTableExtensions {
        /// <summary>
        /// Runs lazily: setters are built when enumeration starts and reused for every row, and
        /// columns that yield no setter are simply not copied.
        /// </summary>
        public static IEnumerable<T> Into<T>(this DataTable data) where T : new() {
            var setters = data.Columns.Setters<T>().ToArray();
            foreach(DataRow row in data.Rows) {
                var item = new T();
                foreach(var setter in setters) {
                    setter(row, item);
                }
                yield return item;
            }
        }

        private static IEnumerable<Action<DataRow, T>> Setters<T>(this DataColumnCollection columns) {
            foreach(DataColumn column in columns) {
                // A negative index from PropertySetter<T>.IndexOf drops the column. The index is
                // captured in the setter, so each row is then set by number only.
                var index = PropertySetter<T>.IndexOf(column.ColumnName);
                if(index >= 0) {
                    yield return Setter<T>(column, index);
                }
            }
        }

        private static Action<DataRow, T> Setter<T>(DataColumn column, int index) {
            return (row, t) => PropertySetter<T>.SetValue(t, index, row[column]);
        }

        /// <summary>
        /// Linear scan returning the first matching row. When none matches it throws
        /// KeyNotFoundException naming the column and value rather than returning null.
        /// </summary>
        public static DataRow Find<T>(this DataTable data, string columnName, T value) {
            var column = data.Columns[columnName];
            foreach(DataRow row in data.Rows) {
                if(EqualityComparer<T>.Default.Equals((T) row[column], value)) {
                    return row;
                }
            }
            throw new KeyNotFoundException(string.Format("No row found with {0} = {1}", columnName, value));
        }

        public static T Get<T>(this DataRow row, string columnName) {
            return (T)row[columnName];
        }

        public static IEnumerable<T> Get<T>(this DataColumn column) {
            return column.Table.Rows.Cast<DataRow>().Select(row => (T)row[column]);
        }

        /// <summary>
        /// Name cells are converted with ToString, unlike the DataTable overload below, which casts
        /// them to string. Both fill a case-insensitive NameIDMap, so names differing only in case
        /// count as duplicates and make Add throw.
        /// </summary>
        public static NameIDMap MapNamesToIDs(this DataRow[] data, string nameColumnName, string idColumnName) {
            var map = new NameIDMap();
            Array.ForEach(data, item => map.Add(item[nameColumnName].ToString(), (int)item[idColumnName]));
            return map;
        }

        public static NameIDMap MapNamesToIDs(this DataTable data, string nameColumnName, string idColumnName) {
            var nameColumn = data.Columns[nameColumnName];
            var idColumn = data.Columns[idColumnName];
            var nameIDs = new NameIDMap();
            foreach(DataRow row in data.Rows) {
                nameIDs.Add((string)row[nameColumn], (int)row[idColumn]);
            }
            return nameIDs;
        }

        public static Map<T> MapKeysToIds<T>(this DataTable data, string keyColumnName, string idColumnName) {
            var keyColumn = data.Columns[keyColumnName];
            var idColumn = data.Columns[idColumnName];
            var nameIDs = new Map<T>();
            foreach(DataRow row in data.Rows) {
                nameIDs.Add((T)row[keyColumn], (int)row[idColumn]);
            }
            return nameIDs;
        }

        /// <summary>
        /// Plain Dictionary with the default comparer; a repeated key makes Add throw
        /// ArgumentException.
        /// </summary>
        public static IDictionary<TKey, TValue> MapLookups<TKey, TValue>(this DataTable data, string keyColumnName, string valueColumnName) {
            var keyColumn = data.Columns[keyColumnName];
            var valueColumn = data.Columns[valueColumnName];
            var lookup = new Dictionary<TKey, TValue>();
            foreach(DataRow row in data.Rows) {
                lookup.Add((TKey)row[keyColumn], (TValue)row[valueColumn]);
            }
            return lookup;
        }
    }
}
