/*
 * Throws unless the changing member's default role holds every bit of the asset type's
 * update-privilege mask, which is captured once at construction.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class AssertUpdatePrivilegesRule : RuleBase, IBusinessRule
	{
		private readonly Expression _needprivileges;

		public AssertUpdatePrivilegesRule(IMetaModel meta, IAssetType type)
		{
			_needprivileges = type.UpdatePrivileges.Mask;
			Initialize(meta, "Security'" + type.Token, null);
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement privilege = new SimpleSelectStatement();
			FromClause member = privilege.From("Member_Now", ctx.Generate.Alias("M"));
			member.OnFieldEqual("ID", ctx.ChangedBy);

			JoinClause role = member.Join("Role_Now", ctx.Generate.Alias("R"));
			role.OnFieldsEqual("ID", "DefaultRoleID");

			privilege.Where(Predicate.AllBitsSet(role["PrivilegesMask"], _needprivileges));

			// Unlike CreatePrivilegeCheck, nothing here skips the check when ChangedBy is null.
			ctx.AddSecurityCheck(ConditionalThrow(Predicate.NotExists(privilege)));
		}
	}
}
