/*
 * Requires CanUpdate, an AssetState below Dead, and a scope AssetState below Closed.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class CanUpdateAndNotDeadAndScopeNotClosed : CanUpdateAndNotCrossAssetStateBoundary {
		private IAttributeDefinition _scopeState;

		protected override void PostInitialize(IMetaModel meta, IAssetType assettype, string initializer) {
			_scopeState = assettype.GetAttributeDefinition("Scope.AssetState");
		}

		protected override Predicate GetPredicate(ICalculationContext ctx) {
			Expression scopestate = ctx.GetExpression(_scopeState);
			// The scope has no Deleted exception here: only the less-than-Closed test applies.
			return Predicate.And(base.GetPredicate(ctx), Predicate.LessThan(scopestate, _closed));
		}

		protected override Expression AssetStateBoundary => _dead;
	}
}
