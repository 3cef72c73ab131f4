namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule GrantPersonalApplicationCanOnlyHaveOneGrant based on Application
        on pre-evaluation
        where
          Grant.Application.IsPublic = 0 and
          Grant.Application.Grants[IsRevoked = 'False'] is not empty
        do
          validate if true 'Personal applications can only have one grant'
     */
    public class GrantPersonalApplicationCanOnlyHaveOneGrant : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _activeGrants;
        private IAttributeDefinition _publicApplication;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _publicApplication = meta.GetAttributeDefinition("Grant.Application.IsPublic");
            // Subquery over the application's grants whose IsRevoked is 'False'; a personal
            // application may have at most one of them.
            _activeGrants = meta.GetAttributeDefinition("Grant.Application.Grants[IsRevoked='False']");
        }

        public void Process(IBusinessRuleContext ctx) {
            // Throws for a private application that already has any unrevoked grant; public
            // applications are never limited here.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                Predicate.Equal(ctx.Final(_publicApplication), false),
                Predicate.Exists((SubqueryExpression)(object)ctx.Final(_activeGrants))
                )));
        }
    }
}
