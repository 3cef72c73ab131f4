/*
 * Adds doubles so that a NaN on either side counts as missing, and writes and parses doubles as
 * invariant-culture text, using G17 so the text parses back to the same double.
 */
using System;
using System.Globalization;

namespace ElviRa.Utility.Extensions {
	public static class DoubleExtensions {
		public static double AddConsideringNaN(this double one, double other) {
			if(Double.IsNaN(other)) return one;
			if(Double.IsNaN(one)) return other;
			return one + other;
		}
		public static string Serialize(this double x) {
			return x.ToString("G17", CultureInfo.InvariantCulture);
		}
		public static double DeserializeDouble(this string s) {
			return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
