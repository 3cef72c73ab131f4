/*
 * Rejects a grant whose owner's default role holds any privilege bit that the changing member's
 * default role lacks.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class RestrictGrantOwnerPrivilegeElevation : RuleBase, IBusinessRule {
		private IAttributeDefinition _ownerPrivilegesAttributeDefinition;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_ownerPrivilegesAttributeDefinition = meta.GetAttributeDefinition("Grant.Owner.DefaultRole.PrivilegesMask");
		}

		public void Process(IBusinessRuleContext ctx) {
			var privilegeEscalationCheck = new SimpleSelectStatement();

			var memberRole = privilegeEscalationCheck.From("Member_Now");
			memberRole.OnFieldEqual("ID", ctx.ChangedBy);
			var role = memberRole.Join("Role_Now");
			role.OnFieldsEqual("ID", "DefaultRoleID");

			Expression ownerPrivilegeMask = ctx.Final(_ownerPrivilegesAttributeDefinition);
			Expression memberPrivilegeMask = role["PrivilegesMask"];

			// NOT memberMask AND ownerMask is nonzero exactly when the owner holds a bit the
			// member lacks. For example, a member mask of 0b0110 inverts to 0b1001 in its low
			// bits; ANDed with an owner mask of 0b0011 this gives 0b0001, so the check throws.
			privilegeEscalationCheck.Where(Predicate.AnyBitsSet(Expression.BitwiseNot(memberPrivilegeMask), ownerPrivilegeMask));

			ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(privilegeEscalationCheck)));
		}
	}
}
