/*
 * Sets the columns of the dependency board and maps a timebox onto one of them. Subclasses supply
 * the ordered Timeslices and DeterminePlannedColumn. They reuse FindTimesliceKey to turn a timebox
 * token and end date into a column key, and DetermineDefaultPlannedColumn to decide where a card
 * goes when that key is not used as a planned column. TimeRange treats a null bound as open, and
 * ColumnViewModel exposes a timeslice for display, judging isCurrent against the moment passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ElviRa.DB;
using DateTime = ElviRa.DB.DateTime;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports.DependencyBoard.Column {
	public abstract class AColumnStrategy {
		protected readonly TimeRange _timeRange;

		protected AColumnStrategy(TimeRange timeRange) {
			_timeRange = timeRange;
		}

		public abstract List<TimeSlice> Timeslices { get; }

		public class TimeRange : IComparable<TimeRange> {
			public DateTime BeginDate { get; set; }
			public DateTime EndDate { get; set; }

			/// <summary>
			/// Overlap test on half-open ranges, where a null bound is unbounded: [Jan 1, Feb 1)
			/// and [Feb 1, Mar 1) do not overlap, since Feb 1 &lt; Feb 1 is false.
			/// </summary>
			public bool IncludesAny(TimeRange other) {
				return
					(BeginDate.IsNull || other.EndDate.IsNull || BeginDate.ToDateTime() < other.EndDate.ToDateTime())
					&& (EndDate.IsNull || other.BeginDate.IsNull || other.BeginDate.ToDateTime() < EndDate.ToDateTime())
				;
			}

			/// <summary>
			/// A null date is never included, even in a fully open range.
			/// </summary>
			public bool Includes(DateTime date) {
				return !date.IsNull && Includes(date.ToDateTime());
			}

			public bool Includes(System.DateTime date) {
				return (BeginDate.IsNull || BeginDate.ToDateTime() <= date)
					&& (EndDate.IsNull || date < EndDate.ToDateTime());
			}

			public bool IsInverted() {
				return BeginDate.IsNull == false && EndDate.IsNull == false && BeginDate.ToDateTime() > EndDate.ToDateTime();
			}

			/// <summary>
			/// Orders by begin date, then by end date. A null begin sorts first and a null end
			/// sorts last, so an open range counts as starting earlier and ending later than any
			/// bounded one.
			/// </summary>
			public int CompareTo(TimeRange other) {
				var value = CompareBeginDates(BeginDate, other.BeginDate);
				if (0 == value) {
					value = CompareEndDates(EndDate, other.EndDate);
				}
				return value;
			}

			private int CompareBeginDates(DateTime a, DateTime b) {
				if (a.IsNull) {
					return b.IsNull ? 0 : -1;
				}
				return b.IsNull ? 1 : a.ToDateTime().CompareTo(b.ToDateTime());
			}

			private int CompareEndDates(DateTime a, DateTime b) {
				if (a.IsNull) {
					return b.IsNull ? 0 : 1;
				}
				return b.IsNull ? -1 : a.ToDateTime().CompareTo(b.ToDateTime());
			}
		}

		public class TimeSlice {
			public string Name { get; set; }
			public string Oid { get; set; }
			public string State { get; set; }
			public TimeRange TimeRange { get; set; }
		}

		public abstract class TargetColumn {
			private const string futureSprintOID = "FUTURE";
			private const string unplannedSprintOID = "NULL";

			public abstract string ColumnKey { get; }
			/// <summary>
			/// Each call builds a new column, whereas OutOfScope and Unplanned are shared instances
			/// that both report Oid.Null.Token as key and differ only by ToString.
			/// </summary>
			public static TargetColumn Planned(string columnKey) { return new PlannedTargetColumn(columnKey); }

			public static TargetColumn OutOfScope { get; } = new OutOfScopeTargetColumn();

			public static TargetColumn Unplanned { get; } = new UnplannedTargetColumn();

			private sealed class OutOfScopeTargetColumn : TargetColumn {
				public override string ColumnKey { get { return Oid.Null.Token; } }
				public override string ToString() { return futureSprintOID; }
			}

			private sealed class UnplannedTargetColumn : TargetColumn {
				public override string ColumnKey { get { return Oid.Null.Token; } }
				public override string ToString() { return unplannedSprintOID; }
			}

			private sealed class PlannedTargetColumn : TargetColumn {
				public PlannedTargetColumn(string columnKey) {
					ColumnKey = columnKey;
				}

				public override string ColumnKey { get; }
				public override string ToString() { return ColumnKey; }
			}
		}

		public abstract TargetColumn DeterminePlannedColumn(string assignedTimeboxToken, TimeRange timeboxTimeRange);

		private static string DisplayDate(TimeRange timeRange) {
			if (timeRange.BeginDate == global::System.DateTime.MinValue) {
				return " >> " + timeRange.EndDate.ToString(-1);
			}
			if (timeRange.EndDate == global::System.DateTime.MaxValue) {
				return timeRange.BeginDate + " >> ";
			}
			return timeRange.BeginDate + " - " + timeRange.EndDate.ToString(-1);
		}

		public class ColumnViewModel {
			private readonly TimeSlice _timeslice;
			private readonly System.DateTime _now;

			public ColumnViewModel(TimeSlice timeslice, System.DateTime now) {
				_timeslice = timeslice;
				_now = now;
			}

			public string name { get { return _timeslice.Name; } }
			public string oid { get { return _timeslice.Oid; } }
			public string state { get { return _timeslice.State; } }
			public DateTime begindate { get { return _timeslice.TimeRange.BeginDate; } }
			public DateTime enddate { get { return _timeslice.TimeRange.EndDate; } }
			public string displayDate { get { return DisplayDate(_timeslice.TimeRange); } }
			public bool isCurrent { get { return _timeslice.TimeRange.Includes(_now); } }
		}

		/// <summary>
		/// A non-null token that names no timeslice is out of scope. Otherwise a target end on or
		/// before the board's begin puts the card in the first column. Failing that, a null token
		/// means Unplanned and an existing slice token still yields OutOfScope.
		/// </summary>
		protected TargetColumn DetermineDefaultPlannedColumn(string timeslice, DateTime targetEndDate) {
			if (timeslice != Oid.Null.Token && !Timeslices.Exists(slice => slice.Oid == timeslice)) {
				return TargetColumn.OutOfScope;
			}

			if (!targetEndDate.IsNull) {
				if (targetEndDate.ToDateTime() <= _timeRange.BeginDate.ToDateTime() && !Timeslices.IsEmpty()) {
					return TargetColumn.Planned(Timeslices.First().Oid);
				}
			}

			return timeslice == Oid.Null.Token ? TargetColumn.Unplanned : TargetColumn.OutOfScope;
		}

		/// <summary>
		/// With no timeslices the token passes through unchanged, and a null end date gives the
		/// null token. A token naming a slice wins; otherwise the first slice ending on or after
		/// the end date is used, else the last. With slices ending Jan 31 and Feb 28, Feb 10 picks
		/// the second and Mar 15 falls back to the last.
		/// </summary>
		protected string FindTimesliceKey(string assignedTimeboxToken, DateTime endDate) {
			if (Timeslices.IsEmpty()) {
				return assignedTimeboxToken;
			}

			if (endDate.IsNull) {
				return Oid.Null.Token;
			}

			if (Timeslices.Exists(slice => slice.Oid == assignedTimeboxToken)) {
				return assignedTimeboxToken;
			}

			var seekEndDate = endDate.ToDateTime();
			var column = Timeslices.FirstOrDefault(timeslice => timeslice.TimeRange.EndDate >= seekEndDate) ?? Timeslices.Last();

			return column.Oid;
		}
	}
}
