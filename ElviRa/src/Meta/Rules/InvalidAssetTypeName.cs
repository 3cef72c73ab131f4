/*
 * Prevalidation that throws when dbo.ValidateCustomName, given the final AssetType.Name, yields
 * false. The initializer string is ignored.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class InvalidAssetTypeName: RuleBase, IBusinessRule
    {
        private IAttributeDefinition _name;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _name = meta.GetAttributeDefinition("AssetType.Name");
        }

        #region IBusinessRule Members

        public void Process(IBusinessRuleContext ctx)
        {
			ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExpression(Expression.Function("dbo.ValidateCustomName", ctx.Final(_name)))));
		}

        #endregion
    }
}
