/*
 * Defines an idea operation gated by a Boolean validator that wraps the attribute named
 * ValidatorName.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class MarkNotPlanned : BaseIdeaOperationExecutor {


		public MarkNotPlanned(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) { }

		public override string ApiName {
			// The exposed name is NoPlan; callers use that name.
			get { return "NoPlan"; }
		}


		/// <summary>
		/// A null wrapped value makes the bool cast throw; MarkPending handles this case
		/// differently.
		/// </summary>
		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel,
				AssetType, ValidatorName, AttributeType.Boolean, (ctx, value) => (bool)value);
		}
	}
}
