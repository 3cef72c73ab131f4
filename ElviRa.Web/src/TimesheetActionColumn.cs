/*
 * Turns a timesheet's prior and current asset state into a localized action name. The constructor
 * limits the column to the Timesheet type and adds both state attributes to the selection so they
 * are loaded. The cell, string value and export all go through one lookup that maps the state pair
 * to a transition and resolves that transition's tag.
 */
using ElviRa;
using ElviRa.Domain.Transitions;
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    /// <summary>
    /// Shows the action that moved a timesheet from its prior state to its current one.
    /// </summary>
    public class TimesheetActionColumn : CustomColumnTerm {
        /// <summary>
        /// State before the latest change, read through the Prior relation of the same timesheet.
        /// </summary>
        readonly IAttributeDefinition _oldStatusAttr;
        readonly IAttributeDefinition _newStatusAttr;

        public TimesheetActionColumn(IProfile config) : base(config) {
            var timesheetType = Meta.GetAssetType("Timesheet");
            _oldStatusAttr = timesheetType.GetAttributeDefinition("Prior.AssetState");
            _newStatusAttr = timesheetType.GetAttributeDefinition("AssetState");
            // Both attributes were resolved against the Timesheet type, so the column applies only
            // to timesheet rows.
            AssetTypes = new AssetTypeSelection(new[] { timesheetType });
            Selection.Add(_oldStatusAttr);
            Selection.Add(_newStatusAttr);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            return new V1Span{GetTimesheetAction(args.Asset)};
        }

        public override string GetStringValue(CellArguments args) {
            return GetTimesheetAction(args.Asset);
        }

        public override object GetExportValue(CellArguments args) {
            return GetTimesheetAction(args.Asset);
        }

        string GetTimesheetAction(Asset asset) {
            // Missing states fall back to TimesheetState.Unsubmitted so a transition can still be
            // looked up.
            var oldState = asset.GetAttributeValueOrDefault(_oldStatusAttr, TimesheetState.Unsubmitted);
            var newState = asset.GetAttributeValueOrDefault(_newStatusAttr, TimesheetState.Unsubmitted);
            // The transition is chosen by the pair of states alone, for example Unsubmitted to
            // Unsubmitted when both are missing.
            var transition = TimesheetTransitions.For(oldState, newState);
            // The tag is passed to the localizer as a key, so the shown text follows the current
            // language.
            return Global.Loc.Resolve(transition.Tag);
        }
    }
}
