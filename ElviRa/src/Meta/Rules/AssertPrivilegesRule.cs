/*
 * Checks that the member making a change holds the privileges named by the rule's initializer.
 * InternalInitialize turns those privileges into a 64-bit mask literal. CreatePrivilegeCheck emits
 * SQL that throws unless the member's default role, reached through DefaultRoleID, carries every
 * bit of the mask.
 */
using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class AssertPrivilegesRule : RuleBase, IBusinessRule
    {
        private Expression _required;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _required = Expression.Literal(meta.Privileges(initializer).Mask, DbType.Int64);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddSecurityCheck(CreatePrivilegeCheck(ctx.ChangedBy, _required, "Violation'" + Name));
        }
        public static IfStatement CreatePrivilegeCheck(Expression instigator, Expression privileges, string message)
        {
            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause member = select.From("Member_Now");
            member.OnFieldEqual("ID", instigator);

            JoinClause role = member.Join("Role_Now");
            role.OnFieldsEqual("ID", "DefaultRoleID");

            select.Where(Predicate.AllBitsSet(role["PrivilegesMask"], privileges));

            // A null instigator skips the check. For example, a required mask of 6 passes with
            // role mask 7 but throws with role mask 5.
            return new IfStatement(
                instigator.IsNotNull().And(Predicate.NotExists(select)),
                new ThrowStatement(message)
                );
        }
    }
}
