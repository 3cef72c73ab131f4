/*
 * Decides a NamedFeature's visibility from its license alone, looked up by feature name in the
 * Named dimension. InternalEvaluate casts without checking, so it relies on receiving only objects
 * that CanEvaluate accepted.
 */
using ElviRa.Profile;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Visibility {
	/// <summary>
	/// Checks only licensing; company settings and toggles are left to NamedFeatureVisibility.
	/// </summary>
	internal class NamedFeatureEvaluator : BaseEvaluator {
		public static string Key = "NamedFeature";

		#region IVisibilityEvaluator Members
		/// <summary>
		/// Keyed by name, so two NamedFeature objects with the same name share one key.
		/// </summary>
		protected override object CacheKey(object obj) { return ((NamedFeature)obj).Name; }
		public override bool CanEvaluate(object obj) { return obj is NamedFeature; }
		protected override bool InternalEvaluate(object obj) {
			var namedFeature = (NamedFeature)obj;
			return ElviRa.Licensing.LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Named, namedFeature.Name));
		}
		#endregion
	}
}
