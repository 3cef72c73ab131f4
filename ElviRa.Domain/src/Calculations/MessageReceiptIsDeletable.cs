/*
 * Deletable exactly when the inherited read-only predicate is false, by negating its expression.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Relational;

	public class MessageReceiptIsDeletable : MessageReceiptIsReadOnly {
		public override Expression GetExpression(ICalculationContext ctx) {
			return Predicate.NotAnd((Predicate) base.GetExpression(ctx));
		}
	}
}
