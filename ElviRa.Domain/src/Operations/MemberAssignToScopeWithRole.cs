/*
 * Gives the member identified by oid a role in a scope through the security provider resolved from
 * the service locator. The scope, role and owner flag come from typed parameters. It returns true
 * and saves nothing through svc.
 */
using ElviRa.Contract;
using ElviRa.Meta;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Operations {
	public class AssignToScopeWithRoleParameters {
		public Oid Scope { get; set; }
		public Oid Role { get; set; }
		public bool IsOwner { get; set; }
	}

	public class MemberAssignToScopeWithRole : ParameterizedOperationExecutor<AssignToScopeWithRoleParameters> {
		public override object Execute(Oid oid, AssignToScopeWithRoleParameters args, IServices svc, string changeComment) {
			ISecurityProvider provider = Locator.Resolve<ISecurityProvider>();
			// Here oid is the member. ScopeAssignMemberWithRole makes the same call with oid as
			// the scope instead.
			provider.SetRole(oid, args.Scope, new Role(args.Role, args.IsOwner));

			return true;
		}
	}
}
