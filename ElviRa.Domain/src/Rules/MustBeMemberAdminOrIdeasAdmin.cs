/*
 * Prevalidation that rejects the change unless the changing user either has every ManageMembers
 * bit in their default role's mask or has an Ideas role whose string value equals the
 * administrator name. Both tests run in a single select over that user's Member_Now row.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class MustBeMemberAdminOrIdeasAdmin : RuleBase, IBusinessRule
    {
        Expression _requiredprivileges;
        Expression _ideasAdminRole;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // The mask becomes a 64-bit literal so that it can be bit-compared with
            // Role_Now.PrivilegesMask in the query.
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, System.Data.DbType.Int64);

            // The string is converted to an Expression and compared with String.Value, not with a
            // string ID.
            _ideasAdminRole = "Ideas Administrator";
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause currentusertable = select.From("Member_Now");
            currentusertable.OnFieldEqual("ID", ctx.ChangedBy);
            JoinClause privilegetable = currentusertable.Join("Role_Now");
            privilegetable.OnFieldsEqual("ID", "DefaultRoleID");

            // Note: bah, outer joins, just pretend you don't see this.
            JoinClause ideasusertable = currentusertable.LeftJoin("IdeasUserCache_Now");
            // The left joins keep the member row when no IdeasUserCache or String row exists, so a
            // member admin without an Ideas record still passes. In that case the role value is
            // null and isIdeasAdmin cannot match.
            ideasusertable.OnFieldsEqual("MemberID", "ID");
            JoinClause ideasroletable = ideasusertable.LeftJoin("String");
            ideasroletable.OnFieldsEqual("ID", "IdeasRole");

            // AllBitsSet requires every bit of the ManageMembers mask, not just one of them.
            var isMemberAdmin = Predicate.AllBitsSet(privilegetable["PrivilegesMask"], _requiredprivileges);
            var isIdeasAdmin = Predicate.Is(ideasroletable["Value"], _ideasAdminRole);

            select.Where(Predicate.Or(isMemberAdmin, isIdeasAdmin));
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExists(select)));
        }
    }
}
