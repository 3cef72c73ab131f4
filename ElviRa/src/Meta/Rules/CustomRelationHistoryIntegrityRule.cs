/*
 * After a change, counts the open CustomRelation rows (AuditEnd null) for the primary asset and
 * this relation's definition. It raises a bad-state error when more than one exists: two open rows
 * fail, while one or none pass.
 */
namespace ElviRa.Meta.Rules
{
    using System.Data;
    using ElviRa.Relational;

    internal class CustomRelationHistoryIntegrityRule : IBusinessRule
    {
        public CustomRelationHistoryIntegrityRule(
            CustomRelationDefinition customRelationDefinition)
        {
            this.Name = "CustomRelationHistoryIntegrity'" + customRelationDefinition.Token;
            // When a base definition exists, rows are matched on the base's token rather than this
            // definition's own token.
            _definition = Expression.Literal((customRelationDefinition.Base ?? customRelationDefinition).Token, DbType.AnsiStringFixedLength);
        }

        public string Name { get; }

        public void Process(IBusinessRuleContext ctx)
        {
            var subquery = new SimpleSelectStatement("CustomRelation");
            subquery.WhereEqual(subquery.FromClauses[0]["PrimaryID"], ctx.ID);
            subquery.WhereEqual(subquery.FromClauses[0]["Definition"], _definition);
            subquery.WhereIsNull(subquery.FromClauses[0]["AuditEnd"]);
            subquery.Select(Expression.Count());

            ctx.AddPostvalidation(
                new IfStatement(
                    Expression.Subquery(subquery) > 1,
                    new BadStateStatement("Violation'" + this.Name)));
        }

        public void Initialize(IMetaModel meta, string name, string initializer)
        {
            // Only the constructor configures this rule; this entry point always throws.
            throw new System.NotSupportedException();
        }

        private readonly Expression _definition;
    }
}
