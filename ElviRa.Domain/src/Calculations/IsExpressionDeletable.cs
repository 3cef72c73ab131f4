using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// to handle the justification of determining if the expression belongs to the instigator and has not been deleted.
	/// </summary>
	public class IsExpressionDeletable : IAttributeCalculation {
		ExpressionMetaRuleHelper _helper;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_helper = new ExpressionMetaRuleHelper(meta);
		}

		public AttributeType ResultType {
			get { return AttributeType.Boolean; }
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Both helper conditions must hold: the expression belongs to the instigator and has
			// not been deleted.
			return _helper.ExpressionBelongsToCurrentUser(ctx) & _helper.ExpressionHasNotBeenDeleted(ctx);
        }
    }
}
