/*
 * A new comment gets AuthorName from the logged-in member's name, read by querying that member.
 * When the context is an Idea, that idea also becomes the comment's Idea. Creating from a context
 * list is refused by returning false.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas.Comment {
	public class Initializer : IAssetInitializer{
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta){
			var attributeDefinition = svc.LoggedIn.AssetType.NameAttribute;
			var query = new Query2(svc.LoggedIn){Selection = {attributeDefinition}};
			var assetAttribute = asset.AssetType.GetAttributeDefinition("AuthorName");
			asset.SetAttributeValue(assetAttribute, svc.Retrieve(query).Assets[0].GetAttributeValue(attributeDefinition));
			if(context.AssetType.Is(meta.GetAssetType("Idea"))){
				asset.SetAttributeValue(asset.AssetType.GetAttributeDefinition("Idea"),context);
			}
			return true;
		}

		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta){
			return false;
		}
	}
}
