/*
 * A new idea gets the IdeaForum.WelcomeMessage attribute set to a fixed greeting. Creating from a
 * context list changes nothing and reports success.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas.Idea {
	public class Initializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			asset.SetAttributeValue(meta.GetAttributeDefinition("IdeaForum.WelcomeMessage"), "Welcome to our ideas forum.");
			return true;
		}
		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return true;
		}
	}
}
