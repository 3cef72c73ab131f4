/*
 * Builds date-interval columns for the board: a Past column up to the range's begin, one column
 * per row of the time dimension CubeQuery creates from begin to end with the given interval and
 * duration, and a Future column from the end onward. A missing end defaults to today's local date,
 * and the list is computed on first use and then cached.
 */
using System.Collections.Generic;
using ElviRa.Localization;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports.DependencyBoard.Column {
	public class DateColumnStrategy : AColumnStrategy {
		private readonly ILocalizerResolver _localizer;
		private readonly int _duration;
		private readonly CubeQuery.TimeInterval _interval;
		private List<TimeSlice> _timeslices;

		public DateColumnStrategy(ILocalizerResolver localizer, int duration, CubeQuery.TimeInterval interval, TimeRange timeRange) : base(timeRange) {
			_localizer = localizer;
			_duration = duration;
			_interval = interval;
		}

		public override List<TimeSlice> Timeslices { get { return _timeslices ?? (_timeslices = GetTimeSlicesByStartDateAndInterval()); } }

		private List<TimeSlice> GetTimeSlicesByStartDateAndInterval() {
			var result = new List<TimeSlice>();
			var startDateDB = _timeRange.BeginDate;
			var startDate = startDateDB.ToDateTime();
			var endDate = _timeRange.EndDate.IsNull ? Global.MetaModel.LocalNow.Date : _timeRange.EndDate.ToDateTime();

			// An inverted range yields no columns at all, not even Past and Future.
			if (startDate > endDate) {
				return result;
			}

			result.Add(new TimeSlice {
				Name = _localizer.Resolve("Past"),
				Oid = System.DateTime.MinValue.ToIso8601(),
				TimeRange = new TimeRange {
					BeginDate = System.DateTime.MinValue,
					EndDate = startDate
				}
			});

			var dates = CubeQuery.CreateTimeDimension("Time", startDate, endDate, _interval, _duration, false, false);
			var beginColumn = dates.Columns["Begin"];
			var endColumn = dates.Columns["End"];
			foreach (System.Data.DataRow row in dates.Rows) {
				result.Add(new TimeSlice {
					Name = "",
					Oid = ((System.DateTime)row[beginColumn]).ToIso8601(),
					TimeRange = new TimeRange {
						BeginDate = (System.DateTime)row[beginColumn],
						EndDate = (System.DateTime)row[endColumn]
					}
				});
			}
			result.Add(new TimeSlice {
				Name = _localizer.Resolve("Future"),
				Oid = endDate.ToIso8601(),
				TimeRange = new TimeRange {
					BeginDate = endDate,
					EndDate = System.DateTime.MaxValue
				}
			});

			return result;
		}

		/// <summary>
		/// Column keys are ISO 8601 begin dates. FindTimesliceKey returns the null token here only
		/// for a missing end date, or when there are no columns and the token is null, so such a
		/// timebox goes to Unplanned. Every other key becomes a planned column.
		/// </summary>
		public override TargetColumn DeterminePlannedColumn(string assignedTimeboxToken, TimeRange timeboxTimeRange) {
			var result = FindTimesliceKey(assignedTimeboxToken, timeboxTimeRange.EndDate);
			return result != Oid.Null.Token ? TargetColumn.Planned(result) : DetermineDefaultPlannedColumn(result, timeboxTimeRange.EndDate);
		}
	}
}
