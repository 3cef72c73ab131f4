/*
 * Postvalidation that forbids a collaborator member from belonging to any scope, judged by the
 * final values of both attributes.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class RestrictCollaboratorScopeMembership : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _isCollaborator;
        private IAttributeDefinition _memberScopes;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _isCollaborator = meta.GetAttributeDefinition("Member.IsCollaborator");
            _memberScopes = meta.GetAttributeDefinition("Member.Scopes");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            Predicate isCollaborator = Predicate.OfExpression(ctx.Final(_isCollaborator));
            // Scopes yields a subquery. The check fails only when the member is a collaborator and
            // at least one scope row exists.
            Predicate isScopeMember = Predicate.Exists((SubqueryExpression)ctx.Final(_memberScopes));

            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(
                isCollaborator,
                isScopeMember
            )));
        }
    }
}
