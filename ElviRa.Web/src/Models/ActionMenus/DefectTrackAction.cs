/*
 * Menu item that opens the effort tracking gadget in a modal for a defect.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectTrackAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly IEffortTrackingSettingManager _trackingInfo;

        public DefectTrackAction(DefectActionMenuDto dto, IEffortTrackingSettingManager trackingInfo)
        {
            _dto = dto;
            _trackingInfo = trackingInfo;
        }

        /// <summary>
        /// Hidden for templates and whenever the Defect tracking level is Off; any other level
        /// shows it. Enabling depends only on IsReadOnly, not on the tracking level.
        /// </summary>
        public bool Visible { get { return !_dto.IsTemplate && IsTrackingEnabled; } }

        private bool IsTrackingEnabled
        {
            get { return _trackingInfo.GetTrackingLevel("Defect") != TrackingLevel.Off; }
        }

        public bool Enabled { get { return !_dto.IsReadOnly; } }
        
        public string Href
        {
            // The config is FloatingActions.Config, escaped exactly as in the assign item.
            get { return "modaldirect:Gadgets/DetailTracking/CommonBoardControls/TrackingGadget?config=" + System.Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag
        {
            get { return "Link'Track"; }
        }
    }
}
