/*
 * Cascades a member's final default role into the ScopeMemberACL row for scope 0 and this member,
 * setting Owner to 1 whether the row is updated or inserted. It then calls
 * Security_GenerateEffectiveACL for the same pair.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class MemberSynchronizeScopeAssignment : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _memberDefaultRole;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _memberDefaultRole = meta.GetAttributeDefinition("Member.DefaultRole");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var roleAssignStatement = new UpdateOrInsertStatement("ScopeMemberACL");
            roleAssignStatement.Set("RoleID").To(ctx.Final(_memberDefaultRole))
                .Set("Owner").To(1)
                .Where("ScopeID").Is(0)
                .Where("MemberID").Is(ctx.ID);
            ctx.AddCascadingChange(roleAssignStatement);

            // This call is registered after the upsert. Its parameters, scope 0 followed by the
            // member ID, match the upsert's key.
            var regenAcl = new ProcedureStatement("Security_GenerateEffectiveACL");
            regenAcl.Parameter(0);
            regenAcl.Parameter(ctx.ID);
            ctx.AddCascadingChange(regenAcl);
        }
    }
}
