/*
 * Copy check for primary workitems: the base workitem conditions plus the @And-aggregated
 * CanUpdate of all non-deleted children.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class PrimaryWorkitemIsCopyValid : WorkitemIsCopyValid {
		private IAttributeDefinition _canUpdateChildren;

		public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Base Initialize runs first so the inherited attributes are resolved before this one
			// is added.
			base.Initialize(meta, assetType, initializer);
			_canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Deleted'].CanUpdate.@And");
		}

		protected override Predicate BuildPredicate(ICalculationContext ctx) {
			return base.BuildPredicate(ctx).And(Predicate.OfExpression(ctx.GetExpression(_canUpdateChildren)));
		}
	}
}
