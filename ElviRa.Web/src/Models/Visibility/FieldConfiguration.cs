/*
 * Holds the asset-type configurations plus the scheme and permission flags for one
 * field-configuration page.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Visibility {
	public class FieldConfiguration {
		public FieldConfiguration(IEnumerable<IAssetTypeConfiguration> assetTypes, bool schemeIsEditable, bool requirednessIsEditable, bool canManageScheme, string schemeOwner, string schemeOidToken) {
			AssetTypes = assetTypes;
			SchemeIsEditable = schemeIsEditable;
			RequirednessIsEditable = requirednessIsEditable;
			CanManageScheme = canManageScheme;
			SchemeOwner = schemeOwner;
			Scheme = schemeOidToken;
		}

		public IEnumerable<IAssetTypeConfiguration> AssetTypes { get; private set; }
		public bool SchemeIsEditable { get; private set; }
		public bool RequirednessIsEditable { get; private set; }
		/// <summary>
		/// The members from here down have public setters; IsRequiredAtClose is not set by the
		/// constructor and stays false unless assigned.
		/// </summary>
		public bool CanManageScheme { get; set; }
		public bool IsRequiredAtClose { get; set; }
		public string SchemeOwner { get; set; }
		public string Scheme { get; set; }
	}
}
