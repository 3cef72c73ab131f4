using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ElviRa.Morpheus.Sql {
	public static class DataReaderExtensions {
		/// <summary>
		/// Returns the names of fields from the reader.
		/// </summary>
		public static IEnumerable<string> GetFieldNames(this IDataReader reader) {
			// FieldCount is read once, so names come back in ordinal order, matching the indexes
			// used by the other getters.
			var count = reader.FieldCount;
			for (var i=0;i<count;i++)
				yield return reader.GetName(i);
		}

		/// <summary>
		/// Treat the reader as if it only has one field, and return a sequence of all values. (I wish this were part of .NET)
		/// Also, the reader must return a non-null value.
		/// </summary>
		/// <typeparam name="T">The return datatype</typeparam>
		/// <param name="reader">The reader to read from</param>
		/// <returns>The column values returned by the reader, as an enumerable list.</returns>
		public static IEnumerable<T> ColumnEnumerator<T>(this IDataReader reader) {
			// Each Read advances the shared reader, so the sequence can be enumerated only once,
			// and a DBNull value makes the cast throw for value types.
			while (reader.Read())
				yield return (T)reader[0];
		}

		/// <summary>
		/// Produce a delegate capable of fetching a value of a given field for the current record being read.
		/// </summary>
		/// <param name="record">the reader to read from</param>
		/// <param name="fieldName">the field to extract</param>
		/// <returns>A delegate that will fetch the value of the field. Must be called before the next <see cref="IDataReader.Read"/> method is called.</returns>
		public static Func<object> ValueGetter(this IDataRecord record, string fieldName) {
			// The ordinal is resolved once here, so the returned delegate does no name lookup per
			// row.
			var index = record.GetOrdinal(fieldName);
			// DBNull is mapped to null so callers see an ordinary null for empty columns.
			return () => record.GetValue(index).NullIf(DBNull.Value);
		}

		/// <summary>
		/// Produce a delegate capable of fetching a value of a given field for the current record being read.
		/// </summary>
		/// <param name="record">the reader to read from</param>
		/// <param name="fieldName">the field to extract</param>
		/// <returns>A delegate that will fetch the value of the field. Must be called before the next <see cref="IDataReader.Read"/> method is called.</returns>
		public static Func<T> ValueGetter<T>(this IDataRecord record, string fieldName) {
			var index = record.GetOrdinal(fieldName);
			// For a non-nullable T a null column makes this cast throw; use a nullable T for
			// columns that allow nulls.
			return () => (T)record.GetValue(index).NullIf(DBNull.Value);
		}

        /// <summary>
        /// If the value is equal to the specified comparand, then return null. Otherwise, return the value.
        /// </summary>
        public static object NullIf(this object value, object comparand) {
			// object.Equals handles a null value without throwing, so a null value is returned as
			// null.
			return object.Equals(value, comparand) 
				? null 
				: value;
		}

		/// <summary>
		/// Produce a delegate capable of fetching a string of a given field for the current record being read.
		/// </summary>
		/// <remark>
		/// Sadly, IDataReader only has a few fixed return types like this. So, each .Getter method makes reading all columns of any
		/// type as easy as possible.
		/// </remark>
		public static Func<string> StringGetter(this IDataRecord record, string fieldName) {
			var index = record.GetOrdinal(fieldName);
			// GetString throws on DBNull, so this is only for columns that are never null.
			return () => record.GetString(index);
		}

		/// <summary>
		/// Produce a delegate capable of fetching an int of a given field for the current record being read.
		/// </summary>
		public static Func<int> Int32Getter(this IDataRecord record, string fieldName) {
			var index = record.GetOrdinal(fieldName);
			// GetInt32 throws on DBNull and does not convert from other integer types.
			return () => record.GetInt32(index);
		}

		/// <summary>
		/// Produce a delegate capable of fetching a DateTime? of a given field for the current record being read. 
		/// Unlike the other .Getter functions, this one produces a nullable datetime.
		/// </summary>
		public static Func<DateTime?> DateTimeGetter(this IDataRecord record, string fieldName) {
			var index = record.GetOrdinal(fieldName);

			// The DBNull check comes before GetDateTime because GetDateTime would throw on a null
			// column.
			return () => 
				record.IsDBNull(index) 
					? null 
					: record.GetDateTime(index);
		}

		public static Func<Byte> ByteGetter(this IDataRecord record, string fieldName) {
			var index = record.GetOrdinal(fieldName);
			return () => record.GetByte(index);
		}

		/// <summary>
		/// Hydrate the current record of a reader into an instance of type T by delegating each the reading of each field to an
		/// instance of PropertySetter{T}. Setters are matched to columns based on name, ignoring case.
		/// </summary>
		/// <typeparam name="T">Type to hydrate each record as.</typeparam>
		/// <param name="reader">Database stream to read from.</param>
		public static IEnumerable<T> Into<T>(this IDataReader reader) where T : new() {
			// The setters are built once from the schema before the first Read, and the array is
			// then reused for every row.
			var setters = reader.Setters<T>().ToArray();
			while (reader.Read()) {
				var t = new T();
				foreach (var action in setters)
					action(t);
				yield return t;
			}
		}

		private static IEnumerable<Action<T>> Setters<T>(this IDataRecord record) {
			var fieldCount = record.FieldCount;
			for (var fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++) {
				var fieldName = record.GetName(fieldIndex);
				var propertyIndex = Utility.PropertySetter<T>.IndexOf(fieldName);
				// Columns with no matching property are skipped, so extra columns in the query are
				// ignored.
				if (propertyIndex < 0) continue;
				var getValue = record.ValueGetter(fieldName);
				// The getter is called inside the action, so it reads the row that is current when
				// the action runs.
				yield return t => Utility.PropertySetter<T>.SetValue(t, propertyIndex, getValue());
			}
		}
	}
}
