namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Model;
    using ElviRa.Relational;

    /*
     * rule RevokeGrantsWhenApplicationRevoked based on Grant
       on Revoke of Application 
       do  
        let 
          Grant = batch revoke end batch
        end let 
       end rule
     */
    public class RevokeGrantsWhenApplicationRevoked : RuleBase, IBusinessRule
    {
        protected override void InternalInitialize(IMetaModel meta, string initializer) {
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Runs when an application is revoked and revokes its grants, keeping history of each
            // row.
            var revokeGrants = ctx.UpdateStatementWithHistoryTracking("Grant_Now");
            revokeGrants.Update("AuditBegin", ctx.Audit);
            revokeGrants.Update("AssetState", (byte) AssetStates.Revoked);
            revokeGrants.WhereFieldEqual("ApplicationID", ctx.ID);
            // Only Active grants change, so grants that are already revoked or deleted keep their
            // state and audit time.
            revokeGrants.WhereFieldEqual("AssetState", (byte) AssetStates.Active);
            ctx.AddCascadingChange(revokeGrants);
        }
    }
}
