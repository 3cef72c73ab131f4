/*
 * Records choices to show or hide asset types. Each change is written to the CompanyDefined node
 * of the evaluator's config and also stored in the shared cache under the type token. Nothing is
 * computed here, so evaluating a token that isn't cached throws NotSupportedException.
 */
using System;
using ElviRa.Profile;
using ElviRa.Web.Util;

namespace ElviRa.Web.Visibility {
	internal class AssetTypeEvaluator : BaseEvaluator {
		public static string Key = "AssetType";

		protected override object CacheKey(object obj) { return ((IAssetType)obj).Token; }
		public override bool CanEvaluate(object obj) { return obj is IAssetType; }
		protected override bool InternalEvaluate(object obj) { throw new NotSupportedException(); }
		
		public override void Show(object obj) {
			UpdateCompanyStore((IAssetType)obj, true);
			Cache(obj, true);
		}
		
		public override void Hide(object obj) {
			UpdateCompanyStore((IAssetType)obj, false);
			Cache(obj, false);
		}

		/// <summary>
		/// Finds the child node whose value equals the token, or appends one if there is none. It
		/// then sets Enabled to the bool's string form, "True" or "False".
		/// </summary>
		void UpdateCompanyStore(IAssetType type, bool value) {
			var company = _config["CompanyDefined"];
			var profiles = new EnumeratedProfile(company);
			IProfile found = null;
			foreach(IProfile profile in profiles) {
				if(profile.Value == type.Token) {
					found = profile;
					break;
				}
			}
			if(found == null) {
				found = profiles.AddNode();
				found.Value = type.Token;
			}
			found["Enabled"].Value = value.ToString();
		}
	}
}
