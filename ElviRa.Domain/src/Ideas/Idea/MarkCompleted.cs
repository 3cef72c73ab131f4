/*
 * Defines an idea operation gated by a Boolean validator attribute named by the base class's
 * ValidatorName.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class MarkCompleted : BaseIdeaOperationExecutor {

		public MarkCompleted(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) { }

		public override string ApiName {
			// The exposed name is Complete; callers use that name.
			get { return "Complete"; }
		}


		/// <summary>
		/// The wrapped value is cast straight to bool, so a null value throws.
		/// </summary>
		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel,
				AssetType, ValidatorName, AttributeType.Boolean, (ctx, value) => (bool)value);
		}
	}
}
