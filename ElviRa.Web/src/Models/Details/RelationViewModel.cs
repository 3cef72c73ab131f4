using ElviRa.Licensing;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Models.Details
{
    /// <summary>
    /// One related-item panel on a detail page.
    /// </summary>
    public class RelationViewModel
    {
        public string Name { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Empty or null means the panel needs no licence; otherwise the path is checked against
        /// the Gadget licence (grid profile paths are gadget paths).
        /// </summary>
        public string GridProfilePath { get; set; }

        private bool _visible;
        public bool IsVisible
        {
            get
            {
                // The licence is checked on every read, so a panel set visible still reads false
                // when its grid profile is not licensed.
                return _visible && (string.IsNullOrEmpty(GridProfilePath) || LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Gadget, GridProfilePath)));
            }
            set
            {
                _visible = value;
            }
        }
        public int Count { get; set; }
        /// <summary>
        /// Lets a panel stay shown even when Count is zero.
        /// </summary>
        public bool ShowAlways { get; set; }
    }
}
