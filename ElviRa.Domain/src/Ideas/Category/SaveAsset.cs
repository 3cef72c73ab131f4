/*
 * Category saving uses the base save behavior with no overrides.
 */
namespace ElviRa.Domain.Ideas.Category {
	public class SaveAsset : SaveAssetBase {
		public SaveAsset(IdeaMetaModel metaModel) : base(metaModel){}
	}
}
