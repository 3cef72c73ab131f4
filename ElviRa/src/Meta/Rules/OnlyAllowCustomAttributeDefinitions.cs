/*
 * Throws before the change when the final AttributeDefinition.IsCustom is false, so only custom
 * attribute definitions get past this rule. The initializer is unused.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class OnlyAllowCustomAttributeDefinitions: RuleBase, IBusinessRule
    {
        private IAttributeDefinition _iscustom;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _iscustom = meta.GetAttributeDefinition("AttributeDefinition.IsCustom");
        }

        #region IBusinessRule Members

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExpression(ctx.Final(_iscustom))));
        }

        #endregion
    }
}
