/*
 * Prevalidation on IdeasUserCache that stops a user who lacks ManageMembers from granting or
 * revoking the Ideas Administrator role. It only acts when IdeasRole is assigned in this change.
 * It compares the original and final role references with the String row reference for the
 * administrator name.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class MustBeMemberAdminToManageIdeasAdmin : RuleBase, IBusinessRule
    {
        private Expression _manageMembers;
        private IAttributeDefinition _ideasRole;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _manageMembers = Expression.Literal(meta.Privileges("ManageMembers").Mask, System.Data.DbType.Int64);
            _ideasRole = meta.GetAttributeDefinition("IdeasUserCache.IdeasRole");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // Without a new IdeasRole value there is nothing to compare, so no prevalidation is
            // added.
            if (!ctx.HasNewValue(_ideasRole)) return;

            var mustBeMemberAdmin = GetMustBeMemberAdmin(ctx);
            var changingRoleOfIdeasUser = MapIdeasAdminRole(ctx);

            var originalRole = ctx.Original(_ideasRole);
            var newRole = ctx.Final(_ideasRole);

            // True when the role changes and either side is the admin role. Moving from admin to
            // another role is a removal and the reverse is an addition; a move between two other
            // roles is allowed.
            var addingOrRemovingRole = (originalRole.IsNot(newRole)).And(
                originalRole.Is(changingRoleOfIdeasUser).Or(newRole.Is(changingRoleOfIdeasUser)));

            // Fails only when both hold: the changing user is not a member admin, and the admin
            // role is being added or removed.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExists(mustBeMemberAdmin)
                                   .And(addingOrRemovingRole)));
        }

        /// <summary>
        /// IdeasRole refers to a String row by ID, so the role name is turned into that reference
        /// through StringTable.SaveString within the current batch.
        /// </summary>
        private static Expression MapIdeasAdminRole(IBusinessRuleContext ctx)
        {
            return StringTable.SaveString(ctx.Batch, "Ideas Administrator", ctx.Generate.Alias("ideasAdminRole"));
        }

        private SimpleSelectStatement GetMustBeMemberAdmin(IBusinessRuleContext ctx)
        {
            var mustBeMemberAdmin = new SimpleSelectStatement();
            var currentUserTable = mustBeMemberAdmin.From("Member_Now");
            currentUserTable.OnFieldEqual("ID", ctx.ChangedBy);

            var privilegeTable = currentUserTable.Join("Role_Now");
            privilegeTable.OnFieldsEqual("ID", "DefaultRoleID");

            // A row is returned only when the default role's mask contains all ManageMembers bits.
            mustBeMemberAdmin.Where(Predicate.AllBitsSet(privilegeTable["PrivilegesMask"], _manageMembers));

            return mustBeMemberAdmin;
        }
    }
}
