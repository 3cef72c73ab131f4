/*
 * EnableAuthor operation for comments. Its validator is a wrapped boolean attribute named
 * CanEnableAuthor that returns the stored value cast to bool.
 */
namespace ElviRa.Domain.Ideas.Comment {
	public class EnableAuthor : BaseIdeaOperationExecutor {
		public EnableAuthor(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) {}

		public override string ApiName {
			get { return "EnableAuthor"; }
		}


		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel,
				AssetType, $"Can{ApiName}", AttributeType.Boolean, (ctx, value) => (bool)value);
		}
	}
}
