/*
 * True when the instigating user has not authored a live top-level expression in the conversation.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class ConversationIsLeaveable : IAttributeCalculation {
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			FromClause from = ctx.Table.Unwrapped;
			var q = new SimpleSelectStatement {TopOne = true};
			FromClause expr = q.From("Expression_Now", ctx.Generate.Alias("ExpressionRecentReplies"));
			q.Select(expr["ID"]);
			// Matches expressions of this conversation row that have no InReplyToID, an AssetState
			// below Dead, and an AuthorID equal to the instigator; NotExists turns any match into
			// false.
			q.Where(Predicate.Equal(q["BelongsToID"], from["ID"]).And(Predicate.IsNull(q["InReplyToID"]))
				.And(Predicate.LessThan(q["AssetState"], (Expression)(byte)AssetState.Dead).And(Predicate.Equal(q["AuthorID"], ctx.Instigator))));
			q.OrderBy(q["AuthoredAt"], Sort.Ascending);
			return Predicate.NotExists(q);
		}
	}
}
