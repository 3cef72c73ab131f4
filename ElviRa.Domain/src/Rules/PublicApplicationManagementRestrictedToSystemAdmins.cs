/*
 * Only a user whose default role carries every ManageConfig privilege bit may change an
 * application that is public before or after the change; otherwise a prevalidation throws. The
 * required mask is read once, during initialization, into a 64-bit literal.
 */
using System;
using System.Data;
using ElviRa.Model;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class PublicApplicationManagementRestrictedToSystemAdmins : RuleBase, IBusinessRule
    {
        private Expression _requiredprivileges;
        private IAttributeDefinition _isPublic;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageConfig").Mask, DbType.Int64);
            _isPublic = meta.GetAttributeDefinition("Application.IsPublic");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            SimpleSelectStatement roleprivileges = new SimpleSelectStatement();
            FromClause memberdef = roleprivileges.From("Member_Now");
            memberdef.OnFieldEqual("ID", ctx.ChangedBy);
            JoinClause roledef = memberdef.Join("Role_Now");
            roledef.OnFieldsEqual("ID", "DefaultRoleID");
            // AllBitsSet needs each required bit in the role mask: with a required mask of 0b0100,
            // a role mask of 0b0110 passes and 0b0010 does not.
            roleprivileges.Where(
                Predicate.AllBitsSet(roledef["PrivilegesMask"], _requiredprivileges)
            );

            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                Predicate.Or(
                    Predicate.Equal(ctx.Original(_isPublic), true),
                    Predicate.Equal(ctx.Final(_isPublic), true)),
                Predicate.NotExists(roleprivileges)
            )));
        }
    }
}
