/*
 * Postvalidation that rejects a scope whose final state is Closed when its original CanAddChild
 * value was true.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ScopeCannotCloseBacklogScope : RuleBase, IBusinessRule
    {
        IAttributeDefinition State;
        IAttributeDefinition ScopeCanAddChild;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            State = meta.GetAttributeDefinition("Scope.AssetState");
            ScopeCanAddChild = meta.GetAttributeDefinition("Scope.CanAddChild");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Both terms are required, so closing a scope that originally could not add children
            // passes. The original CanAddChild is used so the test reflects the scope before this
            // change.
            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(
                 Predicate.Equal(ctx.Final(State), (byte)AssetState.Closed),
                 Predicate.OfExpression(ctx.Original(ScopeCanAddChild))
                 )));
        }
    }
}
