/*
 * Base copy check for workitems. BuildPredicate requires the timebox state not to be the closed
 * key, the parent and the super each to be below Closed, absent or a template, and the scope to be
 * below Closed. GetExpression only forwards to BuildPredicate. Subclasses override Initialize and
 * BuildPredicate, call the base versions first, and And extra conditions onto the result.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class WorkitemIsCopyValid : IAttributeCalculation {
		private IAttributeDefinition _timeboxstatecode;
		private IAttributeDefinition _parentstate;
		private IAttributeDefinition _superstate;
		private IAttributeDefinition _scopestate;

		public virtual void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_timeboxstatecode = assetType.GetAttributeDefinition("Timebox.State.Code");
			_parentstate = assetType.GetAttributeDefinition("Parent.AssetState");
			_superstate = assetType.GetAttributeDefinition("Super.AssetState");
			_scopestate = assetType.GetAttributeDefinition("Scope.AssetState");
		}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			return BuildPredicate(ctx);
		}

		protected virtual Predicate BuildPredicate(ICalculationContext ctx) {
			return Predicate.And(
					Predicate.IsNot(ctx.GetExpression(_timeboxstatecode), TimeboxStateList.ClosedKeyExpression),
					Predicate.Or(
						Predicate.LessThan(ctx.GetExpression(_parentstate), (Expression)(byte)AssetState.Closed),
						Predicate.IsNull(ctx.GetExpression(_parentstate)),
						Predicate.Equal(ctx.GetExpression(_parentstate), (Expression)(byte)AssetState.Template)),
					Predicate.Or(
						Predicate.LessThan(ctx.GetExpression(_superstate), (Expression)(byte)AssetState.Closed),
						Predicate.IsNull(ctx.GetExpression(_superstate)),
						Predicate.Equal(ctx.GetExpression(_superstate), (Expression)(byte)AssetState.Template)),
					Predicate.LessThan(ctx.GetExpression(_scopestate), (Expression)(byte)AssetState.Closed));
		}
	}
}
