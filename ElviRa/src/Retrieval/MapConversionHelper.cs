/*
 * Converts raw values read from the data source into the CLR types that typed Map calls ask for,
 * keyed by exact target type. Most entries turn DB.Null into null, and the numeric entries expect
 * a boxed double.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Data;
using ElviRa.Utility.Extensions;
using ElviRa.Utility;
using ElviRa.Localization;

namespace ElviRa.Retrieval {
	internal static class MapConversionHelper {
		/// <summary>
		/// Lookup is by exact Type, so a target such as List&lt;string&gt; does not match
		/// IList&lt;string&gt; and falls through to the identity conversion. The int entry unboxes
		/// a double and truncates toward zero: 3.9 becomes 3, and any other boxed type throws
		/// InvalidCastException.
		/// </summary>
		private static readonly IDictionary<Type, Func<object, object>> _typeConverters = new Dictionary<Type, Func<object, object>> {
			{typeof(string), value => value is IEnumerable && !(value is string) ? (value as IEnumerable).Join(",") : value.ToString()},
			{typeof(int), value => (int)(double)value},
			{typeof(bool), value => Convert.ToBoolean(value)},
			{typeof(int?), value => value != DB.Null ? (int?)(double)value : null},
			{typeof(double?), value => value != DB.Null ? (double?)(value) : null},
			{typeof(IEnumerable<Oid>), value => ((IEnumerable)value).Cast<Oid>()},
			{typeof(IEnumerable<string>), value => ((IEnumerable)value).Cast<object>().Select(o => o.ToString())},
			{typeof(IList<string>), value => ((IEnumerable)value).Cast<object>().Select(o => o.ToString()).ToList()},
			{typeof(DateTime?), value => value is DateTime ? value : null},
			{typeof(AssetState?), DBNullStructConverter<AssetState>()},
			{typeof(EpicState?), DBNullStructConverter<EpicState>()},
			{typeof(V1LocalizableString), value => value != DB.Null ? V1LocalizableString.CreateFromDatabaseString((string)_typeConverters[typeof(string)](value)) : null},
			{typeof(Blob), DBNullClassConverter<Blob>()},
			{typeof(Duration), DBNullClassConverter<Duration>()},
			{typeof(DB.DateTime), value => new ElviRa.DB.DateTime(value)},
		};

		private static Func<object, object> DBNullClassConverter<T>() where T : class {
			return value => value != DB.Null ? (T)value : default(T);
		}

		private static Func<object, object> DBNullStructConverter<T>() where T : struct {
			return value => value != DB.Null ? (T?)value : null;
		}

		public static Func<object, object> GetTypeConversion(Type convertTo) {
			// Unknown types get an identity function, which leaves the later cast in Map<V> to
			// succeed or throw.
			return _typeConverters.ContainsKey(convertTo) ? _typeConverters[convertTo] : value => value;
		}
	}
}
