/*
 * Shows a timesheet's current state as localized text, looked up by the name of the matching
 * TimesheetState member.
 */
using System;
using ElviRa;
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    public class TimesheetStatusColumn : CustomColumnTerm {
        readonly IAttributeDefinition _currentStateAttr;

        public TimesheetStatusColumn(IProfile config) : base(config) {
            var timesheetType = Meta.GetAssetType("Timesheet");
            // Now.AssetState is the path read for the timesheet's current asset state.
            _currentStateAttr = timesheetType.GetAttributeDefinition("Now.AssetState");
            AssetTypes = new AssetTypeSelection(new[] { timesheetType });
            Selection.Add(_currentStateAttr);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            return new V1Span {GetTimesheetStatus(args.Asset)};
        }

        public override string GetStringValue(CellArguments args) {
            return GetTimesheetStatus(args.Asset);
        }

        public override object GetExportValue(CellArguments args) {
            return GetTimesheetStatus(args.Asset);
        }

        string GetTimesheetStatus(Asset asset) {
            // Enum.GetName returns null for a value with no matching member, and the key then ends
            // at "TimeSheet'State'". It throws for a null value or one of a type the enum cannot
            // take.
            var state = Enum.GetName(typeof(TimesheetState), asset.GetAttributeValue(_currentStateAttr));
            return Global.Loc.Resolve("TimeSheet'State'" + state);
        }
    }
}
