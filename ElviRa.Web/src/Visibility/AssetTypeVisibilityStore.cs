/*
 * Reads company-defined asset type switches from the AssetType/CompanyDefined node of the
 * visibility profile.
 */
using ElviRa.Profile;
using ElviRa.Web.Util;
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web.Visibility {
	internal class AssetTypeVisibilityStore {
		
		private readonly IProfile _profile;

		public AssetTypeVisibilityStore(VisibilityProfile visibilityProfile) {
			_profile = visibilityProfile["AssetType/CompanyDefined"];
		}
		
		/// <summary>
		/// Returns the Enabled flag of the first node whose value equals the type token, with true
		/// passed as its default. Returns null when no node matches.
		/// </summary>
		public bool? IsEnabled(IAssetType assetType) {
			var profiles = new EnumeratedProfile(_profile);
			foreach(IProfile profile in profiles) {
				var nodeData = profile.Value;
				if(nodeData == assetType.Token) {
					return Helper.ProfileBool(profile, "Enabled", true);
				}
			}
			return null;
		}
	}
}
