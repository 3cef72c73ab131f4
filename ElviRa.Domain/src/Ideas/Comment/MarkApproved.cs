/*
 * Defines the operation exposed as Approved, gated by a Boolean validator attribute.
 */
namespace ElviRa.Domain.Ideas.Comment {
	public class MarkApproved : BaseIdeaOperationExecutor {

		public MarkApproved(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) { }

		public override string ApiName {
			get { return "Approved"; }
		}

		/// <summary>
		/// Unlike EnableAuthor, the validator takes ValidatorName rather than a Can prefix, and a
		/// null wrapped value makes the bool cast throw.
		/// </summary>
		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel,
				AssetType, ValidatorName, AttributeType.Boolean, (ctx, value) => (bool)value);
		}
	}
}
