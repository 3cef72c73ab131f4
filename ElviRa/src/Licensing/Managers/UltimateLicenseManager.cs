/*
 * Configures the manager LicensingSettings picks for the Ultimate edition. It builds on
 * EnterpriseLicenseManagerBase, adds deny entries, and sets its own view, SQL folder and landing
 * page values.
 */
using ElviRa.Utility;

namespace ElviRa.Licensing.Managers
{
	public sealed class UltimateLicenseManager : EnterpriseLicenseManagerBase
	{
		public static readonly ILicenseManager Instance = new UltimateLicenseManager();

		private UltimateLicenseManager()
		{
			Deny(LicenseDimension.Named, new []{"EnforceTrialExpiration"});
			Deny(LicenseDimension.Named, new[] { "DeliveryInsights" });
			// ConversationsHidden is denied as a named feature, a column and a column term unless
			// the ConversationsHiddenEnabled setting is true. When the setting is absent it reads
			// as false, so denial is the default.
			if (!Configuration.GetBool("ConversationsHiddenEnabled", false)) {
				Deny(LicenseDimension.Named, new[] { "ConversationsHidden" });
				Deny(LicenseDimension.Column, new [] {"ConversationsHidden"});
				Deny(LicenseDimension.ColumnTerm, new[] { "Member.ConversationsHidden"});
			}


			Deny(LicenseDimension.MenuItem,
				 new[]{
				 	"EpicsPage",
					"EpicTemplatesEnterprisePage",
					"ActionMenu.Reports.TeamEdition"
				});

			_licenseConfig.Add(ConfigurationKey.GettingStartedView, "general-getting-started");
			_licenseConfig.Add(ConfigurationKey.AdminOverviewView, "enterprise-admin-overview");
			_licenseConfig.Add(ConfigurationKey.ExcludedSqlFolders, "Sql2k.Team|Sql2k.Catalyst");
			_licenseConfig.Add(ConfigurationKey.RequiredLandingPage, "UltimateLandingPage");
			_licenseConfig.Add(ConfigurationKey.QualifyingLandingPageNames, "TeamLandingPage,CatalystLandingPage,EnterpriseLandingPage");

		}
	}
}
