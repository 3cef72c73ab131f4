/*
 * Supports bulk editing: editable fields per asset type, picker options, updating attributes on
 * selected assets, and a check that they share a scheme.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IMultiFieldUpdateService {
		IEnumerable<object> GetAllEditableFields(IAssetType workitemType);
		IList<PickerChoice> GetPickerOptions(string token, string find);
		/// <summary>
		/// Attribute values arrive as string arrays keyed by name, so one attribute can take
		/// several values.
		/// </summary>
		void UpdateFields(IAssetType workitemType, IDictionary<string, string[]> attributes, OidCollection selectedAssets);
		bool AreWorkitemsInSameScheme(OidCollection assetListContext);
	}
}
