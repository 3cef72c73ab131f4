/*
 * Assignment rule that, when a scope's Scheme is not assigned directly, assigns it a CASE
 * expression. The CASE is built on the final parent's scheme, with one branch keyed on the
 * original OwnsScheme that yields the original Scheme.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ScopeInheritsNewParentScheme : RuleBase, IAssignmentRule
    {
        IAttributeDefinition _scopeSchemeDefinition;
        IAttributeDefinition _scopeOwnsSchemeDefinition;
        IAttributeDefinition _scopeParentSchemeDefinition;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _scopeSchemeDefinition = meta.GetAttributeDefinition("Scope.Scheme");
            _scopeParentSchemeDefinition = meta.GetAttributeDefinition("Scope.Parent.Scheme");
            _scopeOwnsSchemeDefinition = meta.GetAttributeDefinition("Scope.OwnsScheme");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            // A Scheme given explicitly in this change takes priority, and the rule leaves it
            // untouched.
            if (ctx.HasNewValue(_scopeSchemeDefinition))
                return;

            // OwnsScheme is cast to Predicate so that it can serve as the branch condition in the
            // CASE.
            var oldOwnScheme = (Predicate)ctx.Original(_scopeOwnsSchemeDefinition);
            var newParentsScheme = ctx.Final(_scopeParentSchemeDefinition);
            var builder = Expression.Case(newParentsScheme);

            builder.Add(oldOwnScheme, ctx.Original(_scopeSchemeDefinition));

            ctx.SetNewValue(_scopeSchemeDefinition, builder);
        }
    }
}
