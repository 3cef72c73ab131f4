/*
 * Relation calculation that picks a conversation's topic: the earliest live expression in it that
 * has no InReplyToID.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class ConversationTopic : IAttributeCalculation, IRelationCalculation {
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

		public AttributeType ResultType => AttributeType.Relation;

		public string RelatedAssetToken => "Expression";

		public Expression GetExpression(ICalculationContext ctx) {
			FromClause from = ctx.Table.Unwrapped;
			var q = new SimpleSelectStatement {TopOne = true};
			FromClause expr = q.From("Expression_Now", ctx.Generate.Alias("TopicExpression"));
			q.Select(expr["ID"], ctx.Generate.Alias("TopicExpressionID"));
			q.Where(Predicate.Equal(q["BelongsToID"], from["ID"]).And(Predicate.IsNull(q["InReplyToID"])).And(Predicate.LessThan(q["AssetState"], (Expression)(byte)AssetState.Dead)));
			// Ascending AuthoredAt with TopOne selects the oldest root expression, so a later root
			// never replaces the first one as the topic.
			q.OrderBy(q["AuthoredAt"], Sort.Ascending);
			return Expression.Subquery(q);
		}
	}
}
