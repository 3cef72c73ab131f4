/*
 * Formats DateTime values as invariant-culture ISO-style text, marks and checks the UTC kind,
 * steps to the next or previous occurrence of a weekday, and counts calendar or Monday-to-Friday
 * days between two dates. The counting methods ignore the time of day.
 */
using System;
using System.Globalization;

namespace ElviRa.Utility.Extensions {
	public static class DateTimeExtensions {
		public static string ToIsoString(this DateTime datetime) {
			// Prints the stored clock value to milliseconds with no time-zone designator, so Kind
			// is not shown.
			return datetime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
		}

		public static string ToIsoDateString(this DateTime datetime) {
			return datetime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public static DateTime AsUtc(this DateTime value) {
			// Changes only the Kind label and not the clock value, so 10:00 Local becomes 10:00
			// UTC.
			return DateTime.SpecifyKind(value, DateTimeKind.Utc);
		}

		public static void MustBeUtc(this DateTime datetime, string paramName = null) {
			// Local and Unspecified values are both rejected.
			if(datetime.Kind != DateTimeKind.Utc) {
				throw new ArgumentOutOfRangeException(paramName, "must be UTC");
			}
		}

		public static string ToIso8601(this DateTime value) {
			// The round-trip format keeps every tick and marks Kind: Z for UTC, an offset for
			// Local, and nothing for Unspecified.
			return value.ToString("o");
		}

		public static DateTime GetNext(this DateTime startingDate, DayOfWeek dayOfWeekToFind) {
			// The step is always 1 to 7 days, so the same weekday gives a week later; Monday
			// seeking Wednesday gives (3-1+6)%7+1 = 2.
			int daysUntil = ((int)dayOfWeekToFind - (int)startingDate.DayOfWeek + 6) % 7 + 1;
			return startingDate.AddDays(daysUntil);
		}

		public static DateTime GetPrevious(this DateTime startingDate, DayOfWeek dayOfWeekToFind) {
			// The C# remainder keeps the dividend's sign, and the dividend here lies between -12
			// and 0, so the step is -1 to -7; Wednesday seeking Monday gives (1-3-6)%7-1 = -2.
			int daysUntil = ((int)dayOfWeekToFind - (int)startingDate.DayOfWeek - 6) % 7 - 1;
			return startingDate.AddDays(daysUntil);
		}

		public static int BusinessDaysInclusive(this DateTime firstDay, DateTime lastDay) {
			firstDay = firstDay.Date;
			lastDay = lastDay.Date;

			if(firstDay > lastDay)
				throw new ArgumentException("Incorrect last day " + lastDay.ToString());

			TimeSpan span = lastDay - firstDay;
			// Monday to Friday of one week gives (5*4 - 2*(1-5))/7 = 4, needs no correction, and
			// becomes 5 after the final increment.
			int businessDays = (5 * span.Days - 2 * (firstDay.DayOfWeek - lastDay.DayOfWeek)) / 7;

			if(firstDay.DayOfWeek == DayOfWeek.Sunday) --businessDays;
			if(lastDay.DayOfWeek == DayOfWeek.Saturday) --businessDays;

			businessDays++;
			return businessDays;
		}
		public static int BusinessDaysExclusive(this DateTime firstDay, DateTime endDay) {
			firstDay = firstDay.Date;
			endDay = endDay.Date;

			if(firstDay > endDay)
				throw new ArgumentException("Incorrect last day " + endDay.ToString());

			TimeSpan span = endDay - firstDay;
			int businessDays = (5 * span.Days - 2 * (firstDay.DayOfWeek - endDay.DayOfWeek)) / 7;

			if(firstDay.DayOfWeek == DayOfWeek.Sunday) --businessDays;
			// endDay is left out unless it is a Sunday; Monday to the next Monday gives 35/7 = 5,
			// minus 1, plus 1 = 5.
			if(endDay.DayOfWeek != DayOfWeek.Sunday) --businessDays;
			businessDays++;
			return businessDays;
		}

		public static int DaysInclusive(this DateTime firstDay, DateTime lastDay) {
			TimeSpan span = lastDay.Date - firstDay.Date;
			return span.Days + 1;
		}

		public static int DaysExclusive(this DateTime firstDay, DateTime endDay) {
			TimeSpan span = endDay.Date - firstDay.Date;
			return span.Days;
		}
	}
}
