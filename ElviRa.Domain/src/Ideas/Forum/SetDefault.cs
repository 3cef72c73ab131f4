/*
 * Forum operation exposed under the API name SetDefault, using the base validator.
 */
using ElviRa.Data;

namespace ElviRa.Domain.Ideas.Forum {
	class SetDefault : BaseIdeaOperationExecutor {
		public SetDefault(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) {}

		public override string ApiName {
			get { return "SetDefault"; }
		}
	}
}
