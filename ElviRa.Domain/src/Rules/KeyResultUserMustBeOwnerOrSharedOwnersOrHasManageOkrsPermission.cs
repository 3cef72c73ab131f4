/*
 * Rejects a key result change unless the changing user owns the parent objective, is in its
 * shared-access list, or has the ManageOKRs privileges through their default role. The three
 * checks are ORed together, and the throw fires only when none of them holds.
 */
using System.Data;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class KeyResultUserMustBeOwnerOrSharedOwnersOrHasManageOkrsPermission : RuleBase, IBusinessRule {
        private Expression _requiredPrivileges;
        private IAttributeDefinition _owner;
        private IAttributeDefinition _sharedAccessWith;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _requiredPrivileges = Expression.Literal(meta.Privileges("ManageOKRs").Mask, DbType.Int64);
            _owner = meta.GetAttributeDefinition("KeyResult.OkrObjective.Owner");
            _sharedAccessWith = meta.GetAttributeDefinition("KeyResult.OkrObjective.SharedAccessWith");
        }

        public void Process(IBusinessRuleContext ctx) {
            // This subquery finds the changing member's default role and keeps it only if its mask
            // contains every bit of the ManageOKRs mask.
            var privilegedMemberCheck = new SimpleSelectStatement();

            var memberRole = privilegedMemberCheck.From("Member_Now");
            memberRole.OnFieldEqual("ID", ctx.ChangedBy);
            var role = memberRole.Join("Role_Now");
            role.OnFieldsEqual("ID", "DefaultRoleID");
            privilegedMemberCheck.Where(Predicate.AllBitsSet(role["PrivilegesMask"], _requiredPrivileges));

            Predicate sameOwner = Predicate.Equal(ctx.ChangedBy, ctx.Final(_owner));
            // The shared-access value is used as a subquery of IDs that the user's ID is tested
            // against.
            Predicate sharedOwner = Predicate.In(ctx.ChangedBy, (SubqueryExpression)ctx.Final(_sharedAccessWith));
            Predicate canManageOkrs = Predicate.Exists(privilegedMemberCheck);

            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExpression((Expression)(sameOwner | sharedOwner | canManageOkrs)), "MustBeOwnerOrSharedOwnersOrHasManageOkrsPermission"));
        }
    }
}
