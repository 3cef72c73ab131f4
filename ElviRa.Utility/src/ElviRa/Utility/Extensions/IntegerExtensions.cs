/*
 * Repeats an action a given number of times, produces inclusive integer ranges, converts ints to
 * and from invariant-culture text, and turns a null or DBNull into a default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ElviRa.Utility.Extensions {
	public static class IntegerExtensions {

		public static void Times(this int times, Action<int> action) {
			for(int index = 0; index < times; ++index) {
				action(index);
			}
		}

		public static T OrElse<T>(this object value, T defaultValue) {
			// A boxed int requested as long throws InvalidCastException, because unboxing needs
			// the exact type.
			return (value == null || value == DBNull.Value) ? defaultValue : (T)value;
		}

		public static IEnumerable<int> Through(this int start, int end) {
			// 3.Through(5) yields 3, 4, 5; if start is greater than end, nothing is yielded.
			while(start <= end) {
				yield return start++;
			}
		}

		public static string Serialize(this int value) {
			return value.ToString("D", CultureInfo.InvariantCulture);
		}

		public static int? TryParseInt32(this string s, NumberStyles styles) {
			int p;
			if(Int32.TryParse(s, styles, CultureInfo.InvariantCulture, out p)) {
				return p;
			}
			return null;
		}



	}
}
