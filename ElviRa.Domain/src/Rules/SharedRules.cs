/*
 * Small reusable rules. Two defaults supply the changing member or the current date for any target
 * attribute, and a business rule blocks a change unless the changing member equals the original
 * value of an attribute named by the rule's initializer string.
 */
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ChangedBy : RuleBase, IDefaultRule
    {
        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target)
        {
            return ctx.ChangedBy;
        }
    }

    public class CurrentDate : RuleBase, IDefaultRule
    {
        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target)
        {
            return Expression.CurrentDate();
        }
    }
    
    public class RestrictChangedBy : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _attribdef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _attribdef = meta.GetAttributeDefinition(initializer);
        }

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotEqual(ctx.ChangedBy, ctx.Original(_attribdef))));
        }
    }
}
