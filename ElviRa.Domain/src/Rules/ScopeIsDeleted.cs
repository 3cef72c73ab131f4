/*
 * Post-validation for an asset with a Scope: the condition is true when the scope's original
 * AssetState is Deleted and the asset either was already Deleted or ends below Deleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;


namespace ElviRa.Domain.Rules
{
    public class ScopeIsDeleted : RuleBase 
    {
        private readonly Expression _deleted = (byte)AssetState.Deleted;

        public void Process(IBusinessRuleContext ctx)
        {
            var State = ctx.MainAssetType.GetAttributeDefinition("AssetState");
            var ScopeState = ctx.MainAssetType.GetAttributeDefinition("Scope.AssetState");

            // Under a deleted scope, the condition is false only for a change that moves a
            // non-deleted asset to Deleted or higher.
            LogicPredicate scopeDelete = Predicate.And(Predicate.Equal(ctx.Original(ScopeState),
                                                                      _deleted),
                                           Predicate.Or(Predicate.Equal(ctx.Original(State),
                                                                       _deleted),
                                                       Predicate.LessThan(ctx.Final(State),
                                                                         _deleted)));
            ctx.AddPostvalidation(ConditionalThrow(scopeDelete));
        }
    }
}
