/*
 * Revokes the application a grant points to when that application is private. Process issues one
 * history-tracked update on Application_Now, filtered by the grant's final application ID and by
 * IsPublic being false. It registers the update as a cascading change.
 */
namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Model;
    using ElviRa.Relational;

    /**
     *    rule GrantPersonalApplicationRevokedWhenGrantRevoked based on Grant
          on pre-evaluation
          where
            Grant.Application.IsPublic = 0
          do
            let Application = REVOKE
          end let
     */
    public class GrantPersonalApplicationRevokedWhenGrantRevoked : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _application;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _application = meta.GetAttributeDefinition("Grant.Application");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var revokeApplications = ctx.UpdateStatementWithHistoryTracking("Application_Now");
            
            // Stamps the updated current row with this change's audit.
            revokeApplications.Update("AuditBegin", ctx.Audit);
            revokeApplications.Update("AssetState", (byte)AssetStates.Revoked);

            // Where
            revokeApplications.WhereFieldEqual("ID", ctx.Final(_application));
            // And
            revokeApplications.WhereFieldEqual("IsPublic", false);

            // Public applications match no row, so for them the update changes nothing.
            ctx.AddCascadingChange(revokeApplications);
        }
    }
}
