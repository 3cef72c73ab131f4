/*
 * Builds an unsaved change that marks the asset Deleted and replaces its Content with "(removed)".
 * The caller saves it.
 */
using static ElviRa.Services;

namespace ElviRa.Domain.Operations {
	public static class ExpressionOperationHelper {
		internal static StandardAsset Remove(Oid oid, IServices services) {
			var asset = new StandardAsset(oid);
			asset.SetCalculatedAttribute("AssetState", AssetState.Deleted);
			asset.SetAttributeValue("Content", "(removed)");
			return asset;
		}
	}
}
