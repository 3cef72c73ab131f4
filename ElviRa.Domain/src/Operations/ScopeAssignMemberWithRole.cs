/*
 * Gives a member a role in the scope identified by oid through the security provider resolved from
 * the service locator. The member, role and owner flag come from typed parameters. It returns true
 * and saves nothing through svc.
 */
using ElviRa.Meta;
using ElviRa.Contract;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Operations {
	public class AssignMemberWithRoleParameters {
		public Oid Member { get; set; }
		public Oid Role { get; set; }
		public bool IsOwner { get; set; }
	}

	public class ScopeAssignMemberWithRole : ParameterizedOperationExecutor<AssignMemberWithRoleParameters> {
		public override object Execute(Oid oid, AssignMemberWithRoleParameters args, IServices svc, string changeComment) {
			ISecurityProvider provider = Locator.Resolve<ISecurityProvider>();
			// Argument order is member first, then scope. Here oid fills the scope position.
			provider.SetRole(args.Member, oid, new Role(args.Role, args.IsOwner));

			return true;
		}
	}
}
