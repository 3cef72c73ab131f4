/*
 * Builds a boolean expression that is true only when all four conditions hold: the item's timebox
 * state code is not the closed key, its asset state is below Closed, every non-deleted child can
 * be updated, and every actual can be updated. Initialize resolves the four attribute paths once,
 * and GetExpression turns each path into an expression for the context.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// to handle the justification for enabling/disabling the convert action.
	/// </summary>
	public class CanConvertPrimaryWorkitem : IAttributeCalculation {
		private IAttributeDefinition _timeboxstatecode;
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _canUpdateChildren;
		private IAttributeDefinition _canUpdateActuals;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_timeboxstatecode = assetType.GetAttributeDefinition("Timebox.State.Code");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			// The bracket filter drops deleted children before the @And aggregation, so they
			// cannot block the result.
			_canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Deleted'].CanUpdate.@And");
			_canUpdateActuals = assetType.GetAttributeDefinition("Actuals.CanUpdate.@And");
		}

		public AttributeType ResultType {
			get { return AttributeType.Boolean; }
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// The state term compares against the byte value of AssetState.Closed, so any lower
			// state value counts as open.
			return Predicate.And(
				Predicate.IsNot(ctx.GetExpression(_timeboxstatecode), TimeboxStateList.ClosedKeyExpression),
				Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Closed),
				Predicate.OfExpression(ctx.GetExpression(_canUpdateChildren)),
				Predicate.OfExpression(ctx.GetExpression(_canUpdateActuals))
			);
		}
	}
}
