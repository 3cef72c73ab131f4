/*
 * Security check whose required privileges come from another asset type chosen at run time. The
 * final value of the securedType attribute names an AssetType_Now row, and the changing member's
 * default role must hold all bits of that row's EffectiveUpdatePrivileges.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class AssertSecuredViaRelationUpdatePrivilegesRule : RuleBase, IBusinessRule
	{
		private readonly IAttributeDefinition _securedType;

		public AssertSecuredViaRelationUpdatePrivilegesRule(IMetaModel meta, IAssetType type, IAttributeDefinition securedType)
		{
			_securedType = securedType;

			Initialize(meta, "Security'" + type.Token, null);
			
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement privilege = new SimpleSelectStatement();
			FromClause member = privilege.From("Member_Now", ctx.Generate.Alias("M"));
			member.OnFieldEqual("ID", ctx.ChangedBy);

			JoinClause role = member.Join("Role_Now", ctx.Generate.Alias("R"));
			role.OnFieldsEqual("ID", "DefaultRoleID");

			FromClause asset_type = privilege.From("AssetType_Now", ctx.Generate.Alias("AT"));
			asset_type.OnFieldEqual("Name", ctx.Final(_securedType));

			privilege.Where(Predicate.AllBitsSet(role["PrivilegesMask"], asset_type["EffectiveUpdatePrivileges"]));

			// A missing member, role or type row also leaves the query empty, so the check throws.
			ctx.AddSecurityCheck(ConditionalThrow(Predicate.NotExists(privilege)));
		}
	}
}
