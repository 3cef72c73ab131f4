/*
 * Rejects a token-category grant whose token is already held by another grant. The attribute
 * definitions come from the Grant asset type, which is resolved once. Process enlists that type's
 * table into a select and adds token-equal and ID-not-equal conditions through the context. It
 * throws when that select finds a row and the final category is TOKN.
 */
namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule GrantTokenMustBeUnique based on Grant
         on pre-evaluation
         where
           Grant.Category = 'TOKN'
         do
           Validate unique(Token) of Grant with 
             ID <> this
     */
    internal class GrantTokenMustBeUnique : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _grantCategoryCode;
        private IAttributeDefinition _token;
        private IAttributeDefinition _grantId;
        private IAssetType _grantType;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _grantType = meta.GetAssetType("Grant");
            _grantId = _grantType.GetAttributeDefinition("ID");
            _grantCategoryCode = _grantType.GetAttributeDefinition("Category");
            _token = _grantType.GetAttributeDefinition("Token");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var selectStatement = new SimpleSelectStatement();
            // Provides the from clause that both SetCondition calls below attach to.
            var fromClause = ctx.EnlistAssetTable(_grantType, selectStatement, null);
            // value matches
            ctx.SetCondition(_token, true, ctx.Final(_token), selectStatement, fromClause);
            // id is different
            ctx.SetCondition(_grantId, false, ctx.ID, selectStatement, fromClause);

            // The category is compared as the enum member's name in text, so grants of other
            // categories may share tokens. For example, saving a non-TOKN grant with a duplicate
            // token does not throw.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                                Predicate.Equal(ctx.Final(_grantCategoryCode), Categories.TOKN.ToString()),
                                Predicate.Exists(selectStatement)
                                )));
        }
    }
}
