/*
 * Idea operation exposed under the API name MarkAppropriate, using the base validator.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class MarkAppropriate : BaseIdeaOperationExecutor {
		public MarkAppropriate(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) {
		}

		public override string ApiName {
			get { return "MarkAppropriate"; }
		}
	}
}
