/*
 * Decides whether an asset type is visible in an ambit. It checks, in order, licensing, the
 * visibility of each base type, a company-defined Enabled setting, and then built-in defaults per
 * token.
 */
using System.Linq;
using ElviRa.Web.Util;

namespace ElviRa.Web.Visibility {
	internal class AssetTypeVisibility : Visibility {
		
		private readonly IAssetType _assetType;
		private readonly AssetTypeVisibilityStore _store;
		private readonly IEffortTrackingSettingManager _effortTracking;

		public AssetTypeVisibility(IAssetType assetType, AssetTypeVisibilityStore store, IEffortTrackingSettingManager effortTracking) {
			_assetType = assetType;
			_store = store;
			_effortTracking = effortTracking;
		}

		public bool IsVisible(Ambit ambit) {
			if(!_assetType.IsLicensed) {
				return false;
			}

			// A hidden ancestor anywhere up the base chain hides this type, whatever its own
			// settings say.
			for(var walker = _assetType.Base; walker != null; walker = walker.Base) {
				if(!walker.IsVisible(ambit)){
					return false;
				}
			}
			
			// A stored setting overrides every default below. Null means no node exists for this
			// token.
			var store = _store.IsEnabled(_assetType);
			if(store != null) {
				return (bool)store;
			}
			
			// A type with subtypes is visible by default, before any token-specific default is
			// consulted.
			if(_assetType.AssetTypes.Any()) {
				return true;
			}

			// For example, Actual with no stored setting follows the effort tracking setting. Any
			// token not listed falls through and is visible.
			switch(_assetType.Token) {
				case "Actual": return _effortTracking.EffortTrackingSetting;
				case "Release": return false;
				case "BuildProject":
				case "BuildRun": return false;
				case "Capacity": return false;
				case "DeliveryCategory": return "ContinuumFeatures".IsFeatureVisible();
				case "Community":
				case "Topic" : return false;
			}
			return true;
		}

		public object CacheKey { get { return _assetType; } }
	}
}
