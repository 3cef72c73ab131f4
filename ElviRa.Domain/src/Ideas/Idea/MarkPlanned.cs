/*
 * Defines an idea operation gated by a Boolean validator attribute under ValidatorName.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class MarkPlanned : BaseIdeaOperationExecutor {

		public MarkPlanned(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) { }

		public override string ApiName {
			// The exposed name is Plan; callers use that name.
			get { return "Plan"; }
		}


		/// <summary>
		/// The wrapped value is cast directly to bool, so a null value throws rather than reading
		/// as false.
		/// </summary>
		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel,
				AssetType, ValidatorName, AttributeType.Boolean, (ctx, value) => (bool)value);
		}
	}
}
