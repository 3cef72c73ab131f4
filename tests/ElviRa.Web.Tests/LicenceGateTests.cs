using System.Web.Mvc;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Visibility;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>
	/// ElviRa.Web's licence checks over ElviRa's defaults when no licence is installed (the Team edition
	/// denies Epic and DeliveryInsights, for instance).
	/// </summary>
	public class LicenceGateTests {
		public LicenceGateTests() {
			Env.UseLocator();
			LicensingSettings.LicenseManager = TeamLicenseManager.Instance;
		}

		[Theory]
		[InlineData("Story", false)]
		[InlineData("Epic", true)]
		public void AnUnlicensedAssetTypeGivesNotFound(string assetType, bool notFound) {
			var context = new AuthorizationContext();
			new RequiresLicensedAssetTypeAttribute("Story", assetType).OnAuthorization(context);
			Assert.Equal(notFound, context.Result is HttpNotFoundResult);
		}

		// Switched on by the company and the toggles, a feature still shows only when licensed.
		[Theory]
		[InlineData("IterationPlanningBoard", true)]
		[InlineData("DeliveryInsights", false)]
		public void ANamedFeatureShowsOnlyWhenLicensed(string feature, bool visible) {
			var store = new Mock<INamedFeatureVisibilityStore>();
			store.Setup(s => s.Read(It.IsAny<NamedFeature>())).Returns(true);
			Assert.Equal(visible, new NamedFeatureVisibility(new NamedFeature(feature), store.Object).IsVisible(null));
		}
	}
}
