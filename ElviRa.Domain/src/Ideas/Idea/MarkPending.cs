
/*
 * Defines an idea operation whose Boolean validator wraps the attribute named ValidatorName.
 */
namespace ElviRa.Domain.Ideas.Idea {
	public class MarkPending : BaseIdeaOperationExecutor {

		public MarkPending(IdeaMetaModel metaModel, IdeaAssetType assetType) : base(metaModel, assetType) { }

		public override string ApiName {
			// The exposed name is Pending, not the class name.
			get { return "Pending"; }
		}


		/// <summary>
		/// Unlike the sibling executors that cast straight to bool, this validator passes the value
		/// through IfNull with a false default.
		/// </summary>
		public override IAttributeDefinition GetValidatorAttribute() {
			return new IdeaWrappedAttributeDefinition(MetaModel, AssetType, ValidatorName,
				AttributeType.Boolean, (ctx, value) => value.IfNull(false));
		}
	}
}
