/*
 * Entry points for visibility checks. The generic IsVisible resolves the IVisibility service for
 * the static type T. The other helpers fix the global ambit or turn a token or name into an
 * objective first.
 */
namespace ElviRa.Web.Visibility {
	public static class VisibilityExtensions {
		public static bool IsVisible<T>(this T objective, Ambit ambit) {
			return objective == null || ServiceLocator.Locator.Resolve<IVisibility<T>>().IsVisible(objective, ambit);
		}

		public static bool IsFeatureVisible(this string feature) {
			return new NamedFeature(feature).IsVisible(Ambit.Global);
		}

		public static bool IsVisible(this IAssetType assetType) {
			return assetType.IsVisible(Ambit.Global);
		}

		public static bool IsAssetTypeVisible(this string assetTypeToken) {
			return Helper.ToAssetType(assetTypeToken).IsVisible();
		}

		public static bool IsValidToHideRightNow(this IAttributeDefinition attributeDefinition, Ambit ambit) {
			// Uses the attribute's adapter to report whether nothing forces its visibility in the
			// ambit, so hiding it through configuration would take effect.
			return ServiceLocator.Endowment.EndowWith<AttributeDefinitionVisibility>(attributeDefinition).IsValidToHide(ambit);
		}
	}
}
