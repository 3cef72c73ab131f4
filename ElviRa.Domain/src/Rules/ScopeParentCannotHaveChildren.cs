/*
 * Post-validation for Scope: the condition is true when the parent scope's final CanAddChild value
 * equals zero.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class ScopeParentCannotHaveChildren : RuleBase {
        private IAttributeDefinition _scopeParentCanAddChild;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scopeParentCanAddChild = meta.GetAttributeDefinition("Scope.Parent.CanAddChild");
        }

        public void Process(IBusinessRuleContext ctx) {
            // Final reads through the scope's new Parent, so a scope that has been moved is
            // checked against its new parent.
            var scopeCanAddDef = ctx.Final(_scopeParentCanAddChild);

            ctx.AddPostvalidation(ConditionalThrow(Predicate.Equal(scopeCanAddDef, 
                                                                    Expression.Zero())));
        }
    }
}
