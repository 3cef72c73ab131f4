/*
 * User saving uses the base save behavior with no overrides.
 */
namespace ElviRa.Domain.Ideas.User {
	public class SaveAsset : SaveAssetBase {
		public SaveAsset(IdeaMetaModel model) : base(model) {}
	}
}
