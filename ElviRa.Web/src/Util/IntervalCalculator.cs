/*
 * Date helpers that count the whole days two ranges overlap, where a null end means the range is
 * open-ended.
 */
using System;

namespace ElviRa.Web.Util {
	public static class IntervalCalculator {
		public static DateTime Min(DateTime? a, DateTime? b) {
			//if both null
			if(!a.HasValue && !b.HasValue)
				throw new ArgumentException();
			//if a and not b
			if(!b.HasValue && a.HasValue)
				return a.Value;
			//if b and not a
			if(b.HasValue && !a.HasValue)
				return b.Value;
			//if both
			return (a.Value.CompareTo(b.Value) <= 0 ? a.Value : b.Value);
		}

		public static DateTime Max(DateTime a, DateTime b) {
			return (a.CompareTo(b) <= 0 ? b : a );
		}

		public static float OverlappingDays(DateTime startDate1, DateTime? endDate1, DateTime startDate2, DateTime? endDate2) {
			if (!endDate1.HasValue && !endDate2.HasValue) {
				return float.PositiveInfinity;
			}

			// This is the earliest end minus the latest start, truncated to whole days. Ranges
			// that start on day 1 and day 5 and end on day 10 and open give 5. Disjoint ranges
			// clamp to 0.
			var diff = (Min(endDate1, endDate2) - Max(startDate1, startDate2)).Days;
			return diff < 0 ? 0 : diff;
		}
	}
}
