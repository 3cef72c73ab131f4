/*
 * A new category gets the context oid as its IdeaCategory.Forum value. Creating from a context
 * list changes nothing and reports success.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas.Category {
	class Initializer : IAssetInitializer {

		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			asset.SetAttributeValue(meta.GetAttributeDefinition("IdeaCategory.Forum"), context);
			return true;
		}
		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return true;
		}
	}
}
