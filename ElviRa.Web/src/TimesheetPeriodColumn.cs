/*
 * Shows a timesheet's begin and end dates as one "begin - end" string, used alike for the cell,
 * the string value and the export.
 */
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    public class TimesheetPeriodColumn : CustomColumnTerm {
        readonly IAttributeDefinition _beginDateAttr;
        readonly IAttributeDefinition _endDateAttr;

        public TimesheetPeriodColumn(IProfile config) : base(config) {
            var timesheetType = Meta.GetAssetType("Timesheet");
            _beginDateAttr = timesheetType.GetAttributeDefinition("BeginDate");
            _endDateAttr = timesheetType.GetAttributeDefinition("EndDate");
            AssetTypes = new AssetTypeSelection(new[] { timesheetType });
            // Both dates are added to the selection so that GetTimesheetPeriod can read them from
            // every row.
            Selection.Add(_beginDateAttr, _endDateAttr);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            return new V1Span {GetTimesheetPeriod(args.Asset)};
        }

        public override string GetStringValue(CellArguments args) {
            return GetTimesheetPeriod(args.Asset);
        }

        public override object GetExportValue(CellArguments args) {
            return GetTimesheetPeriod(args.Asset);
        }

        string GetTimesheetPeriod(Asset asset) {
            var begin = new DB.DateTime(asset.GetAttributeValue(_beginDateAttr));
            var end = new DB.DateTime(asset.GetAttributeValue(_endDateAttr));

            // Example: a missing end date gives the begin date, then " - ", then the localized
            // Unknown text.
            return Format(begin) + " - " + Format(end);
        }

        string Format(DB.DateTime date) {
            // A null date renders the localized "Unknown" text; any other date uses DB.DateTime's
            // own ToString.
            return date.IsNull ? Global.Loc.Resolve("Unknown") : date.ToString();
        }
    }
}
