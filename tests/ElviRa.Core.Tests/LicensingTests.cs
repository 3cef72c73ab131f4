/*
 * Tests the licensing defaults with no licence installed, one edition at a time. Each test puts an
 * edition's singleton license manager into the static LicensingSettings.LicenseManager before it
 * reads Current, IsLicensed or a configuration value. That static is shared by every test in the
 * assembly, which runs its tests one at a time.
 */
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using Xunit;

namespace ElviRa.Core.Tests {
	public class LicensingTests {
		static ILicenseManager Manager(string edition) {
			// Any name not matched here, "Team" included, falls to the Team manager.
			switch (edition) {
				case "Catalyst": return CatalystLicenseManager.Instance;
				case "Enterprise": return EnterpriseLicenseManager.Instance;
				case "Ultimate": return UltimateLicenseManager.Instance;
				default: return TeamLicenseManager.Instance;
			}
		}

		// No licence is installed, so validation fails and the edition's defaults apply: Team lets
		// 10 members in, the other editions none but the admin.
		[Theory]
		[InlineData("Team", 10)]
		[InlineData("Catalyst", 0)]
		[InlineData("Enterprise", 0)]
		[InlineData("Ultimate", 0)]
		public void WithoutALicenceTheEditionDefaultsApply(string edition, int maxUsers) {
			// Must be set before Current is read, since the settings under test come from the
			// chosen manager.
			LicensingSettings.LicenseManager = Manager(edition);
			LicensingSettings current = LicensingSettings.Current;
			Assert.False(current.HasLicense);
			Assert.NotNull(current.LicenseException);
			Assert.Equal(maxUsers, current.MaxAllowedActiveUsers);
			Assert.False(current.IsUnlimitedActiveUsers);
			Assert.False(current.IsTrial);
			Assert.False(current.IsExpiringLicense);
			// With no licence the licensee falls back to the shared default name.
			Assert.Equal(LicensingSettings.DefaultLicenseeName, current.LicensedTo);
		}

		// A name is licensed unless the edition denies it; without a licence no feature can grant
		// a denied name back.
		[Theory]
		[InlineData("Team", LicenseDimension.AssetType, "Story", true)]
		[InlineData("Team", LicenseDimension.AssetType, "Epic", false)]
		[InlineData("Ultimate", LicenseDimension.AssetType, "Epic", true)]
		[InlineData("Enterprise", LicenseDimension.AssetType, "RegressionTest", false)]
		[InlineData("Ultimate", LicenseDimension.Named, "DeliveryInsights", false)]
		public void EditionDenyListDecides(string edition, LicenseDimension dimension, string name, bool licensed) {
			LicensingSettings.LicenseManager = Manager(edition);
			// A query names a dimension and a name; for example Team with AssetType "Epic" must
			// come back unlicensed.
			Assert.Equal(licensed, LicensingSettings.IsLicensed(new LicenseQuery(dimension, name)));
		}

		[Fact]
		public void WebConfigurationKeysReadTheEditionSettings() {
			// Only the Team edition's values are checked here.
			LicensingSettings.LicenseManager = TeamLicenseManager.Instance;
			Assert.Equal("Role.Name'System Admin", LicensingSettings.GetConfigurationValue(ConfigurationKey.DefaultMemberRole));
			Assert.Equal("team-getting-started", LicensingSettings.GetConfigurationValue(ConfigurationKey.EditionView));
		}
	}
}
