/*
 * Prevalidation that rejects a member's final default-role mask if it contains any privilege bit
 * missing from the changing user's own default role.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class RestrictPrivilegeElevation : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _memberPrivilegesAttributeDefinition;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _memberPrivilegesAttributeDefinition = meta.GetAttributeDefinition("Member.DefaultRole.PrivilegesMask");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause currentUserTable = select.From("Member_Now");
            currentUserTable.OnFieldEqual("ID", ctx.ChangedBy);

            JoinClause applicableRolesTable = currentUserTable.Join("Role_Now");
            applicableRolesTable.OnFieldsEqual("ID", "DefaultRoleID");

            var updatedPrivileges = ctx.Final(_memberPrivilegesAttributeDefinition);
            var currentUsersPrivileges = applicableRolesTable["PrivilegesMask"];

            // The final mask is tested with no check that it changed, so a member already holding
            // extra bits also fails whenever this rule runs. Example: with a user mask of 0b0110,
            // a final mask of 0b0100 passes, while 0b0101 fails on bit 0b0001.
            select.Where(Predicate.AnyBitsSet(Expression.BitwiseNot(currentUsersPrivileges), updatedPrivileges));
            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
