/*
 * Defines an asset variant whose single-value attributes can drop an all-projects scope value, and
 * which keeps its candidate type when cloned. Multivalue attributes stay ordinary.
 */
using System;

namespace ElviRa {
	/// <summary>
	/// This is an asset that can become (i.e. upgrade) StandardAsset.
	/// </summary>
	public class CandidateAsset : StandardAsset {
		#region constructors
		public CandidateAsset(IAssetType assettype) : base(assettype) {
		}

		public CandidateAsset(IAssetType assettype, Oid oid) : base(assettype, oid) {
		}

		public CandidateAsset(Oid oid) : base(oid) {
		}

		protected CandidateAsset(StandardAsset other) : base(other) {
		}
		#endregion

		#region Asset overrides
		public override Asset Clone() {
			return new CandidateAsset(this);
		}

		/// <summary>
		/// Only single-value attributes get the candidate type; multivalue ones are built exactly
		/// as for other assets.
		/// </summary>
		protected override Attribute BuildAttribute(IAttributeDefinition attribdef) {
			return attribdef.IsMultivalue ? new MultiValueAttribute(attribdef, this) :
				new CandidateSingleValueAttribute(attribdef, this);
		}
		#endregion
	}


	/// <summary>
	/// An attribute that can be used on a CandidateAsset; clears an all-projects scope when that feature is not licensed.
	/// </summary>
	internal class CandidateSingleValueAttribute : SingleValueAttribute {
		internal CandidateSingleValueAttribute(IAttributeDefinition def, Asset asset)
			: base(def, asset) {
		}

		#region SingleValueAttribute overrides
		/// <summary>
		/// The value is coerced first so the check sees an Oid. The value becomes Oid.Null only
		/// when all three conditions hold: the attribute is named Scope, the license query fails,
		/// and the token equals "Scope:0". Any other value is stored unchanged.
		/// </summary>
		internal override void SetValue(object value) {
			value = Definition.Coerce(value);
			if (Definition.Name == "Scope"
				&& !Licensing.LicensingSettings.IsLicensed(new Licensing.Managers.LicenseQuery(Licensing.Managers.LicenseDimension.Named, "AllProjectsNavigatorNode"))
				&& value is Oid && ((Oid)value).Token == "Scope:0") {
				value = Oid.Null;
			}
			_newvalue = value;
		}

		/// <summary>
		/// Coerces only, with no scope or license check, so this path can still store "Scope:0".
		/// </summary>
		internal override void ForceValue(object value) {
			value = Definition.Coerce(value);
			_newvalue = value;
		}

		/// <summary>
		/// Clones through the protected constructor so the copy keeps the scope filtering of this
		/// type.
		/// </summary>
		public override Attribute Clone(Asset newAsset) {
			return new CandidateSingleValueAttribute(this, newAsset);
		}

		protected CandidateSingleValueAttribute(SingleValueAttribute other, Asset newAsset)
			: base(other, newAsset) {
		}
		#endregion
	}
}
