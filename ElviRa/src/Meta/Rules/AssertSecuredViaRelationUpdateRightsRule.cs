/*
 * Requires the changing member to hold the view or update rights that another asset type demands,
 * on the scope reached through a relation. That type is named at run time by the final value of
 * securedType. The constructor flag picks which rights column is compared.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class AssertSecuredViaRelationUpdateRightsRule : RuleBase, IBusinessRule
	{
		private readonly IAttributeDefinition _securityScope;
		private readonly IAttributeDefinition _securedType;
		private readonly string _rightsColumn;
		
		public AssertSecuredViaRelationUpdateRightsRule(IMetaModel meta, IAssetType type, IAttributeDefinition securityScopeRelation, IAttributeDefinition securedType, bool useViewRights)
		{
			_securityScope = securityScopeRelation;
			_securedType = securedType;
			_rightsColumn = useViewRights ? "EffectiveViewRights" : "EffectiveUpdateRights";

			Initialize(meta, "Security'" + type.Token, null);
		}

		public void Process(IBusinessRuleContext ctx)
		{
			Expression scope = ctx.Final(_securityScope);

			SimpleSelectStatement rights = new SimpleSelectStatement();
			FromClause asset_type = rights.From("AssetType_Now", ctx.Generate.Alias("AT"));
			asset_type.OnFieldEqual("Name", ctx.Final(_securedType));

			// A left join lets a member with no ACL row still yield a row whose mask becomes zero
			// below; a type needing mask 0 then passes, and any other need fails.
			FromClause acl = asset_type.LeftJoin("EffectiveACL", ctx.Generate.Alias("UpdateRightsViaRelationEffectiveACL"));
			acl.OnFieldEqual("MemberID", ctx.ChangedBy);
			acl.OnFieldEqual("ScopeID", scope);

			Expression currentRights = Expression.IfNull(acl["RightsMask"], Expression.Zero());
			Expression needRights = asset_type[_rightsColumn];

			rights.Where(Predicate.AllBitsSet(currentRights, needRights));

			// A null scope skips the check; an unknown type name leaves the query empty and
			// throws.
			LogicPredicate condition = Predicate.And(Predicate.IsNotNull(scope), Predicate.NotExists(rights));
			ctx.AddSecurityCheck(ConditionalThrow(condition));
		}
	}
}
