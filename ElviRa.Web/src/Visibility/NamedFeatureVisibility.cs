/*
 * Decides a named feature's visibility for any ambit, using the feature's name as the cache key
 * and in every check.
 */
using ElviRa.Profile;
using ElviRa.Web.Util;
using ElviRa.Web.Config;

namespace ElviRa.Web.Visibility {
	public class NamedFeatureVisibility : Visibility {
		private readonly NamedFeature _feature;
		private readonly INamedFeatureVisibilityStore _visibilityStore;
		/// <summary>
		/// Resolved from the service locator at construction, so the locator must be ready before
		/// any instance is built.
		/// </summary>
		private readonly FeatureToggles _featureToggles = ServiceLocator.Locator.Resolve<FeatureToggles>();

		public NamedFeatureVisibility(NamedFeature feature, INamedFeatureVisibilityStore visibilityStore) {
			_feature = feature;
			_visibilityStore = visibilityStore;
		}

		/// <summary>
		/// All three must agree: the license, the stored or default company setting, and the
		/// feature toggle.
		/// </summary>
		public bool IsVisible(Ambit ambit) {
			// Short-circuit order: the store is read only for licensed features, and toggles are
			// checked only after the store agrees.
			return Licensing.LicensingSettings.IsLicensed(new Licensing.Managers.LicenseQuery(Licensing.Managers.LicenseDimension.Named, _feature.Name)) &&
					_visibilityStore.Read(_feature) &&
					_featureToggles.IsFeatureEnabled(_feature.Name);
		}

		public object CacheKey { get { return _feature.Name; } }
	}
}
