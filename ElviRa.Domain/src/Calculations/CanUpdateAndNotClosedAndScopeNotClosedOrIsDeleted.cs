/*
 * Extends the not-closed check with a scope condition: the scope's AssetState must be below Closed
 * or exactly Deleted.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class CanUpdateAndNotClosedAndScopeNotClosedOrIsDeleted : CanUpdateAndNotClosed {
		private static readonly Expression _deleted = (Expression)(byte)AssetState.Deleted;
		private IAttributeDefinition _scopeState;

		/// <summary>
		/// The base Initialize calls this after CanUpdate and AssetState are resolved.
		/// </summary>
		protected override void PostInitialize(IMetaModel meta, IAssetType assettype, string initializer) {
			_scopeState = assettype.GetAttributeDefinition("Scope.AssetState");
		}

		protected override Predicate GetPredicate(ICalculationContext ctx) {
			Expression scopestate = ctx.GetExpression(_scopeState);
			// The scope state is fetched once and used in both Or branches, and the base CanUpdate
			// and below-Closed predicate must still hold.
			return Predicate.And(base.GetPredicate(ctx), Predicate.Or(Predicate.LessThan(scopestate, _closed), Predicate.Equal(scopestate, _deleted)));
		}
	}
}
