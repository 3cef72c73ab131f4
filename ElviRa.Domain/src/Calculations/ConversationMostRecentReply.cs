/*
 * Relation calculation that points a conversation to its latest live reply, built as a correlated
 * scalar subquery over Expression_Now.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class ConversationMostRecentReply : IAttributeCalculation, IRelationCalculation {
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

		public AttributeType ResultType => AttributeType.Relation;

		public string RelatedAssetToken => "Expression";

		public Expression GetExpression(ICalculationContext ctx) {
			FromClause from = ctx.Table.Unwrapped;
			var q = new SimpleSelectStatement {TopOne = true};
			FromClause expr = q.From("Expression_Now", ctx.Generate.Alias("ExpressionRecentReply"));
			q.Select(expr["ID"], ctx.Generate.Alias("ExpressionRecentReplyID"));
			// Replies are rows with a non-null InReplyToID and an AssetState below Dead. Sorting
			// AuthoredAt descending with TopOne keeps the newest, and the subquery yields no row
			// when no reply matches.
			q.Where(Predicate.Equal(q["BelongsToID"], from["ID"]).And(Predicate.IsNotNull(q["InReplyToID"])).And(Predicate.LessThan(q["AssetState"], (Expression)(byte)AssetState.Dead)));
			q.OrderBy(q["AuthoredAt"], Sort.Descending);
			return Expression.Subquery(q);
		}
	}
}
