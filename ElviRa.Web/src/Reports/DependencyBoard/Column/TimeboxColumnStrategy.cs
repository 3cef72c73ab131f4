/*
 * Uses the timeboxes scheduled for the given scopes as board columns. GetTimeboxes runs one query
 * on first access and caches the result, ordered by begin date; with no scopes it returns an empty
 * list without querying. DeterminePlannedColumn places a timebox by its overlap with the board's
 * range.
 */
using System.Collections.Generic;
using System.Linq;
using static ElviRa.DB;
using ElviRa.Meta;

namespace ElviRa.Web.Reports.DependencyBoard.Column {
	public class TimeboxColumnStrategy : AColumnStrategy {
		private readonly IMetaModel _meta;
		private readonly IDataRetriever _services;
		private readonly IList<Oid> _scopeContextOids;
		private readonly bool _showClosedTimeboxes;
		private List<TimeSlice> _timeslices;

		public TimeboxColumnStrategy(IMetaModel meta, IDataRetriever services, IList<Oid> scopeContextOids, bool showClosedTimeboxes, TimeRange timeRange) : base(timeRange) {
			_meta = meta;
			_services = services;
			_scopeContextOids = scopeContextOids;
			_showClosedTimeboxes = showClosedTimeboxes;
		}

		public override List<TimeSlice> Timeslices { get { return _timeslices ?? (_timeslices = GetTimeboxes()); } }

		private List<TimeSlice> GetTimeboxes() {
			if (0 == _scopeContextOids.Count) {
				return new List<TimeSlice>();
			}

			var timebox = _meta.GetAssetType("Timebox");

			var timeboxOid = timebox.GetAttributeDefinition("ID");
			var timeboxName = timebox.GetAttributeDefinition("Name");
			var timeboxBeginDate = timebox.GetAttributeDefinition("BeginDate");
			var timeboxEndDate = timebox.GetAttributeDefinition("EndDate");
			var timeboxState = timebox.GetAttributeDefinition("State.Code");

			var timeboxQuery = new Query2(timebox) {
				IsHistorical = false,
				Selection = { timeboxOid, timeboxName, timeboxBeginDate, timeboxEndDate, timeboxState }
			};

			// Keeps timeboxes that strictly overlap the board range, matching
			// TimeRange.IncludesAny; $EndDate is bound only when the range has an end.
			timeboxQuery.Filter2.FromToken("Schedule.ScheduledScopes=$Project;EndDate>$BeginDate;BeginDate<$EndDate", timebox);
			timeboxQuery.FilterContext.Add("$Project", _scopeContextOids);
			timeboxQuery.FilterContext.Add("$BeginDate", _timeRange.BeginDate.ToDateTime());
			if (_timeRange.EndDate.IsNull == false) {
				timeboxQuery.FilterContext.Add("$EndDate", _timeRange.EndDate.ToDateTime());
			}
			// Timeboxes with the closed state code are left out unless _showClosedTimeboxes is
			// set.
			if (_showClosedTimeboxes == false) {
				timeboxQuery.Filter.Exclude(timeboxState, "CLSD");
			}

			timeboxQuery.OrderBy = timeboxQuery.OrderBy.MajorSort(timeboxBeginDate, Order.Ascending);

			var queryResult = _services.Retrieve(timeboxQuery);

			return queryResult.Assets.Select(row => new TimeSlice {
				Name = row.GetAttributeValue(timeboxName).ToString(),
				State = row.GetAttributeValue(timeboxState).ToString(),
				Oid = ((Oid)row.GetAttributeValue(timeboxOid)).Token,
				TimeRange = new TimeRange {
					BeginDate = new DateTime(row.GetAttributeValue(timeboxBeginDate)),
					EndDate = new DateTime(row.GetAttributeValue(timeboxEndDate))
				}
			}).ToList();
		}

		/// <summary>
		/// Overlapping timeboxes are planned under the key FindTimesliceKey finds; otherwise the
		/// default rule applies. For a board from Mar 1, an unlisted timebox ending Feb 15 maps to
		/// an existing slice and, since it ends before the board begins, lands in the first column.
		/// One ending after the last slice maps to that slice and becomes OutOfScope.
		/// </summary>
		public override TargetColumn DeterminePlannedColumn(string assignedTimeboxToken, TimeRange timeboxTimeRange) {
			var result = FindTimesliceKey(assignedTimeboxToken, timeboxTimeRange.EndDate);

			return _timeRange.IncludesAny(timeboxTimeRange) ? TargetColumn.Planned(result) : DetermineDefaultPlannedColumn(result, timeboxTimeRange.EndDate);
		}
	}
}
