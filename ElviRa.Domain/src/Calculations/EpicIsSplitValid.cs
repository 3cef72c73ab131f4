/*
 * Split check for epics: the epic and its scope must both be below Closed, and the @And-aggregated
 * CanUpdate over its Children and over its Subs must be true.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class EpicIsSplitValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _scopestate;
		private IAttributeDefinition _canUpdateChildren;
		private IAttributeDefinition _canUpdateSubs;

		public AttributeType ResultType => AttributeType.Boolean;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_scopestate = assetType.GetAttributeDefinition("Scope.AssetState");
			// The Children and Subs filters skip items whose own AssetState or scope AssetState is
			// Closed, so only the remaining items need to be updatable.
			_canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Closed';Scope.AssetState!='Closed'].CanUpdate.@And");
			_canUpdateSubs = assetType.GetAttributeDefinition("Subs[AssetState!='Closed';Scope.AssetState!='Closed'].CanUpdate.@And");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// All four terms are And-ed, so any one being false makes the split invalid.
			return Predicate.And(
					Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed),
					Predicate.LessThan(ctx.GetExpression(_scopestate), (Expression)(byte)AssetState.Closed),
					Predicate.OfExpression(ctx.GetExpression(_canUpdateChildren)),
					Predicate.OfExpression(ctx.GetExpression(_canUpdateSubs)));
		}
	}
}
