/*
 * Idea operation exposed under the API name EnableAuthor, using the base validator.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class EnableAuthor : BaseIdeaOperationExecutor {
		public EnableAuthor(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) {
		}

		public override string ApiName {
			get { return "EnableAuthor"; }
		}
	}
}
