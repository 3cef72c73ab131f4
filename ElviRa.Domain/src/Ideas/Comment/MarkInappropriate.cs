/*
 * Comment operation exposed under the API name MarkInappropriate, using the base validator.
 */
namespace ElviRa.Domain.Ideas.Comment {
	public class MarkInappropriate : BaseIdeaOperationExecutor {
		public MarkInappropriate(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) {
		}

		public override string ApiName {
			get { return "MarkInappropriate"; }
		}
	}
}
