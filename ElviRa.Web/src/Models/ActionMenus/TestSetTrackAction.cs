/*
 * Menu item that opens the effort tracking gadget in a modal for a test set.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TestSetTrackAction : IActionItem
    {
        private readonly TestSetActionMenuDto _dto;
        private readonly IEffortTrackingSettingManager _trackingInfo;

        public TestSetTrackAction(TestSetActionMenuDto dto, IEffortTrackingSettingManager trackingInfo)
        {
            _dto = dto;
            _trackingInfo = trackingInfo;
        }

        /// <summary>
        /// Visible whenever the TestSet tracking level is anything but Off. Unlike the defect track
        /// item, there is no template check here.
        /// </summary>
        public bool Visible { get { return IsTrackingEnabled; } }

        private bool IsTrackingEnabled
        {
            get { return _trackingInfo.GetTrackingLevel("TestSet") != TrackingLevel.Off; }
        }

        /// <summary>
        /// Enabled depends only on IsReadOnly and is independent of the tracking level.
        /// </summary>
        public bool Enabled { get { return !_dto.IsReadOnly; } }

        public string Href
        {
            get { return "modaldirect:Gadgets/DetailTracking/CommonBoardControls/TrackingGadget?config=" + System.Uri.EscapeDataString(FloatingActions.Config()); }
        }
    
        public string Tag
        {
            get { return "Link'Track"; }
        }
    }
}
