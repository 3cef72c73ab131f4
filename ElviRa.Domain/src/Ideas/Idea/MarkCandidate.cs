/*
 * Idea operation whose API name is Candidate. Its validator is a wrapped boolean attribute, named
 * by the base ValidatorName, that returns the stored value cast to bool.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class MarkCandidate : BaseIdeaOperationExecutor {

		public MarkCandidate(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) { }

		public override string ApiName {
			get { return "Candidate"; }
		}


		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel, AssetType, ValidatorName,
				AttributeType.Boolean, (ctx,value) => (bool)value);
		}
	}
}
