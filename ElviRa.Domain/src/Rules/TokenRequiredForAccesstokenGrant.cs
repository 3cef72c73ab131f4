/*
 * Before a change, this rule rejects a grant whose final category equals the string form of
 * Categories.TOKN while its final token is null.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class TokenRequiredForAccesstokenGrant : RuleBase , IBusinessRule
    {
        IAttributeDefinition _grantCategoryCode;
        IAttributeDefinition _token;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _grantCategoryCode = meta.GetAttributeDefinition("Grant.Category");
            _token = meta.GetAttributeDefinition("Grant.Token");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Both conditions use final values. A grant can therefore pass by supplying the token
            // in the same change that sets the category, and any grant in another category passes
            // without a token.
            ctx.AddPrevalidation(
                ConditionalThrow(
                    Predicate.And(
                        Predicate.Equal(ctx.Final(_grantCategoryCode), Categories.TOKN.ToString()),
                        Predicate.IsNull(ctx.Final(_token)))));
        }
    }
}
