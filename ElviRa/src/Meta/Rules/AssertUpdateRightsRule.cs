/*
 * At construction, resolves the security-scope attribute by name and takes the type's actual
 * update-rights mask. On each change it adds CreateRightsCheck for the changing member against the
 * final scope value.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class AssertUpdateRightsRule : AssertRightsRule, IBusinessRule
	{
		private readonly IAttributeDefinition _securityscope;
		private readonly Expression _needrights;

		public AssertUpdateRightsRule(IMetaModel meta, IAssetType type, string securityScopeRelation)
		{
			_securityscope = type.GetAttributeDefinition(securityScopeRelation);
			_needrights = type.ActualUpdateRights.Mask;
			Initialize(meta, "Security'" + type.Token, null);
		}

		public void Process(IBusinessRuleContext ctx)
		{
			ctx.AddSecurityCheck(CreateRightsCheck(ctx.ChangedBy, ctx.Final(_securityscope), _needrights, "Violation'" + Name));
		}
    }
}
