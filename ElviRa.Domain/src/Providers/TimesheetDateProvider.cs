/*
 * Maps a date to the Monday that starts its timesheet week, the Sunday that ends it, or the Monday
 * of the week before. Time of day is kept, because only AddDays is applied.
 */
using System;

namespace ElviRa.Domain.Providers {
	public class TimesheetDateProvider {
		public const DayOfWeek BeginningDayOfWeek = DayOfWeek.Monday;
		public const DayOfWeek EndingDayOfWeek = DayOfWeek.Sunday;

		public static DateTime ToBeginningOfWeek(DateTime date) {
			// For example, Sunday is 0, so the offset is 0 - 1 = -1. That wraps to 6, and Sunday
			// moves back six days to Monday.
			var offset = (int)date.DayOfWeek - (int)BeginningDayOfWeek;
			if(offset < 0) {
				offset += 7;
			}
			return date.AddDays(-offset);
		}

		public static DateTime ToEndingOfWeek(DateTime date) {
			// For example, Wednesday is 3, so the offset is 0 - 3 = -3. That wraps to 4, giving
			// the following Sunday.
			var offset = (int)EndingDayOfWeek - (int)date.DayOfWeek;
			if (offset < 0) {
				offset += 7;
			}
			return date.AddDays(offset);
		}

		public static DateTime ToBeginningOfPriorWeek(DateTime date) {
			// Stepping back seven days first lands in the prior week, whatever the weekday.
			date = date.AddDays(-7);
			return ToBeginningOfWeek(date);
		}
	}
}
