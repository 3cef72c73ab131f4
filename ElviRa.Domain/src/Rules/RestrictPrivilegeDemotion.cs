/*
 * Prevalidation that stops a user from changing a member's default-role privilege mask when that
 * member's original mask held bits the changing user's own default role lacks.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class RestrictPrivilegeDemotion : RuleBase, IBusinessRule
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

            var originalPrivileges = ctx.Original(_memberPrivilegesAttributeDefinition);
            var updatedPrivileges = ctx.Final(_memberPrivilegesAttributeDefinition);
            var currentUsersPrivileges = applicableRolesTable["PrivilegesMask"];

            // BitwiseNot of the changing user's mask gives the bits they lack, and any overlap
            // with the original mask fails. Example: user mask 0b0110 and original mask 0b0011
            // give an overlap of 0b0001, so any change to the mask is rejected. An unchanged mask
            // always passes.
            select.Where(Predicate.And(
                Predicate.NotEqual(originalPrivileges, updatedPrivileges),
                Predicate.AnyBitsSet(Expression.BitwiseNot(currentUsersPrivileges), originalPrivileges)));

            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
