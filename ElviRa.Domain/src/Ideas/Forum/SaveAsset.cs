/*
 * Forum saving uses the base save behavior with no overrides.
 */
namespace ElviRa.Domain.Ideas.Forum {
	public class SaveAsset : SaveAssetBase {
		public SaveAsset(IdeaMetaModel metaModel) : base(metaModel){}
	}
}
