using ElviRa.Relational;
using ElviRa.Meta;
using System.Linq;
using System;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Ensures that scope assignments to collaborators cannot be altered.
    /// Scopes can only be assigned to a collaborator when they are initially created.
    /// </summary>
    public class CannotManageCollaboratorScopeAssignment : RuleBase, IBusinessRule<IBusinessRuleContext>
    {
        private IAttributeDefinition _scopes;
        private IAttributeDefinition _isCollaborator;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _scopes = meta.GetAttributeDefinition("Member.Scopes");
            _isCollaborator = meta.GetAttributeDefinition("Member.IsCollaborator");
        }

        /// <summary>
        /// Only added scopes trigger the check; removals alone pass, so a collaborator's scopes can
        /// still be cleared.
        /// </summary>
        public void Process(IBusinessRuleContext ctx)
        {
            // Only check if we are explicitly setting new scopes (as opposed clearing scopes when someone is deactivated/deleted )
            if (ctx.Added(_scopes).Items.Any())
            {
                // Throws when the member is a collaborator in its final state.
                var pred = Predicate.OfExpression(ctx.Final(_isCollaborator));
                // Added as a security check rather than prevalidation, so it is evaluated
                // alongside the other rights checks.
                ctx.AddSecurityCheck(ConditionalThrow(pred));
            }
        }
    }
}
