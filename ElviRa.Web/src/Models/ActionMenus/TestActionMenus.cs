/*
 * Defines edit, assign and track items for tests, each reading a TestActionMenuDto. Assign and
 * track open modal gadgets whose config comes from FloatingActions.Config(), escaped into the
 * query string. Track visibility also depends on the effort tracking level of the test's parent
 * asset type.
 */
using System;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TestEditAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestEditAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            // Editing needs a state ordered before Closed and no read-only flag; assign and track
            // check only IsReadOnly.
            get { return _dto.AssetState < AssetState.Closed && !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditTest"; }
        }

        public string Tag
        {
            get { return "Link'Edit'Test"; }
        }
    }

    public class TestAssignAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;

        public TestAssignAction(TestActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return true; }
        }

        public bool Enabled
        {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "modaldirect:Gadgets/DetailTracking/TestBoard/TestAssignmentGadget?config=" + Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag
        {
            get { return "Link'Assign"; }
        }
    }

    public class TestTrackAction : IActionItem
    {
        private readonly TestActionMenuDto _dto;
        private readonly IEffortTrackingSettingManager _trackingInfo;

        public TestTrackAction(TestActionMenuDto dto, IEffortTrackingSettingManager trackingInfo)
        {
            _dto = dto;
            _trackingInfo = trackingInfo;
        }

        public bool Visible
        {
            get { return IsTestTrackingEnabled; }
        }

        /// <summary>
        /// For a TestSet parent the result is true at once. For any other parent type it is true
        /// only when that type's tracking level is not On; for example, a level of On yields false
        /// and hides the item.
        /// </summary>
        protected bool IsTestTrackingEnabled
        {
            get
            {
                if (_dto.ParentAssetType == "TestSet")
                {
                    return true;
                }

                bool trackingIsEnabled = _trackingInfo.GetTrackingLevel(_dto.ParentAssetType) == TrackingLevel.On;
                return !trackingIsEnabled;
            }
        }

        public bool Enabled
        {
            get { return !_dto.IsReadOnly; }
        }

        public string Href
        {
            get { return "modaldirect:Gadgets/DetailTracking/TestBoard/TestTrackingGadget?config=" + Uri.EscapeDataString(FloatingActions.Config()); }
        }

        public string Tag
        {
            get { return "Link'Track"; }
        }
    }
}
