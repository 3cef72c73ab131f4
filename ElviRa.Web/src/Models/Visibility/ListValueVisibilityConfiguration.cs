/*
 * Shows or hides a list value in a scheme by adding it to or removing it from the scheme's
 * SelectedValues attribute.
 */
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Visibility {
	public class ListValueVisibilityConfiguration : IListValueVisibilityConfiguration {
		private readonly IAssetSaver _services;

		public ListValueVisibilityConfiguration(IAssetSaver services) {
			_services = services;
		}

		/// <summary>
		/// Builds the scheme asset from its oid, applies the change and saves it.
		/// </summary>
		public void SetVisibility(Oid schemeOid, string listValue, bool visible) {
			var scheme = new StandardAsset(schemeOid);
			SetVisibility(scheme, listValue, visible);
			_services.Save(scheme);
		}

		/// <summary>
		/// This overload only changes the asset and does not save it, so the caller must save.
		/// </summary>
		public void SetVisibility(StandardAsset scheme, string listValue, bool visible) {
			var attr = scheme.AssetType.GetAttributeDefinition("SelectedValues");
			if(visible) {
				scheme.AddAttributeValue(attr, listValue);
			} else {
				scheme.RemoveAttributeValue(attr, listValue);
			}
		}
	}
}
