/*
 * Adds a prevalidation that throws when no row of the given asset type's table has the context's
 * ID. The rule is named Invalid' followed by the type token.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
	internal class AssertAssetExistsRule : RuleBase, IBusinessRule
	{
		private readonly IAssetType _assettype;

		public AssertAssetExistsRule(IMetaModel meta, IAssetType type)
		{
			_assettype = type;
			Initialize(meta, "Invalid'" + type.Token, null);
		}

		public void Process(IBusinessRuleContext ctx)
		{
			SimpleSelectStatement select = new SimpleSelectStatement();
			FromClause asset = ctx.EnlistAssetTable(_assettype, select, null);
			asset.OnFieldEqual("ID", ctx.ID);

			ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExists(select)));
		}
	}
}
