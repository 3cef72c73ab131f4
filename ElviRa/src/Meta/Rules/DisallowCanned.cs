/*
 * Throws before the change when the asset's original, not final, IsCanned value is true. The
 * initializer names the asset type whose IsCanned attribute is read.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class DisallowCanned: RuleBase, IBusinessRule
    {
        private IAttributeDefinition _iscanned;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _iscanned = meta.GetAssetType(initializer).GetAttributeDefinition("IsCanned");
        }

        #region IBusinessRule Members

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPrevalidation(ConditionalThrow(Predicate.OfExpression(ctx.Original(_iscanned))));
        }

        #endregion
    }
}
