/*
 * Template for boolean calculations that need CanUpdate to be true and AssetState to be below a
 * boundary state chosen by the subclass. Initialize resolves CanUpdate and AssetState, then calls
 * PostInitialize so subclasses can resolve extra attributes. GetExpression hands off to the
 * virtual GetPredicate, and subclasses extend it by And-ing more conditions onto the base result.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public abstract class CanUpdateAndNotCrossAssetStateBoundary : IAttributeCalculation {
		protected static readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		protected static readonly Expression _dead = (Expression)(byte)AssetState.Dead;
		private IAttributeDefinition _canUpdate;
		private IAttributeDefinition _state;

		protected abstract Expression AssetStateBoundary { get; }

		protected IAttributeDefinition CanUpdate => _canUpdate;

		protected IAttributeDefinition State => _state;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_canUpdate = assetType.GetAttributeDefinition("CanUpdate");
			_state = assetType.GetAttributeDefinition("AssetState");
			PostInitialize(meta, assetType, initializer);
		}

		protected virtual void PostInitialize(IMetaModel meta, IAssetType assettype, string initializer) {}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			return GetPredicate(ctx);
		}

		protected virtual Predicate GetPredicate(ICalculationContext ctx) {
			// CanUpdate is cast to Predicate so it can be And-ed directly with the state
			// comparison.
			return Predicate.And((Predicate) ctx.GetExpression(CanUpdate), Predicate.LessThan(ctx.GetExpression(_state), AssetStateBoundary));
		}
	}
}
