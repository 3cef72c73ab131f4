using ElviRa.Licensing;
using ElviRa.Utility;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.UtilityBar
{
    /// <summary>
    /// State for the top utility bar. Everything except the chrome and InRoom is read once, at
    /// construction.
    /// </summary>
    public class UtilityBarViewModel
    {
        public UtilityBarViewModel(AppChromeViewModel appChromeViewModel, bool inRoom)
        {            
            AppChromeViewModel = appChromeViewModel;
            // The comparison is against the ColumnedMenuOption.Null sentinel rather than a null
            // reference.
            HasAdminMenu = appChromeViewModel.AdminMenu != ColumnedMenuOption.Null;
            InAdminMode = appChromeViewModel.InAdminMode;
            License = new LicenseViewModel();
            // Null when the setting is absent.
            SalesForceInstanceId = Configuration.GetString("SalesForceInstanceId", null);
            InRoom = inRoom;            
            Edition = LicensingSettings.Edition.ToString();            
            Version = Helper.VersionString;
            // The upgrade link is shown only on the entry (Team) edition.
            ShowUpgradeLink = LicensingSettings.Edition == LicensingSettings.EditionList.Team;
        }

		public AppChromeViewModel AppChromeViewModel { get; set; }
        public bool InRoom { get; set; }        
        public string Edition { get; }

        public string Version {
			get;
        }

        /// <summary>
        /// Is there an Admin menu to start with?
        /// </summary>
        public bool HasAdminMenu { get; private set; }
        /// <summary>
        /// Should the user see the Admin Mode link?
        /// </summary>
        public bool InAdminMode { get; private set; }
        public LicenseViewModel License { get; private set; }
        public string SalesForceInstanceId { get; private set; }
        public bool ShowUpgradeLink { get; }
    }
}
