/*
 * Security check on members: a collaborator must keep default role 0 and must not be protected.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class RestrictCollaboratorPromotion : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _isCollaborator;
        private IAttributeDefinition _defaultRole;
        private IAttributeDefinition _isProtected;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _isCollaborator = meta.GetAttributeDefinition("Member.IsCollaborator");
            _defaultRole = meta.GetAttributeDefinition("Member.DefaultRole");
            _isProtected = meta.GetAttributeDefinition("Member.IsProtected");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            Predicate isCollaborator = Predicate.OfExpression(ctx.Final(_isCollaborator));
            Predicate hasPromotedDefaultRole = Predicate.NotEqual(ctx.Final(_defaultRole), 0);
            Predicate isProtected = Predicate.OfExpression(ctx.Final(_isProtected));

            // Throws when the member is a collaborator and either its role is not 0 or it is
            // protected. A collaborator with role 0 that is not protected passes, as does any
            // non-collaborator whatever its role or protection.
            ctx.AddSecurityCheck(ConditionalThrow(Predicate.And(
                isCollaborator,
                Predicate.Or(hasPromotedDefaultRole, isProtected)
            )));
        }
    }
}
