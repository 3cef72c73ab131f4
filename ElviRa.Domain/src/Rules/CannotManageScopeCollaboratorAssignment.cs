using ElviRa.Relational;
using ElviRa.Meta;
using System;
using System.Collections.Generic;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Ensures that collaborators cannot be assigned or unassigned to scopes.
    /// Scopes can only be assigned to a collaborator when they are initially created.
    /// </summary>
    public class CannotManageScopeCollaboratorAssignment : RuleBase, IBusinessRule<IBusinessRuleContext>
    {
        private IAttributeDefinition _scopeMembers;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _scopeMembers = meta.GetAttributeDefinition("Scope.Members");
        }

        /// <summary>
        /// Throws if any member added to or removed from the scope is a collaborator.
        /// </summary>
        public void Process(IBusinessRuleContext ctx)
        {
            // Added and removed members are merged into one list because both directions are
            // forbidden for collaborators.
            var exprs = Expression.List(ctx.Added(_scopeMembers), ctx.Removed(_scopeMembers));

            var select = new SimpleSelectStatement();
            var from = select.From("Member_Now", ctx.Generate.Alias("Member"));
            select.Where(Predicate.OfExpression(from["IsCollaborator"]));
            select.Where(Predicate.In(from["ID"], exprs));

            ctx.AddSecurityCheck(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
