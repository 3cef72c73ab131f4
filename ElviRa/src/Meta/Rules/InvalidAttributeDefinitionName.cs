/*
 * Applies the same name check to AttributeDefinition.Name: the change is refused before it runs
 * when dbo.ValidateCustomName rejects the final value. The initializer string is not used.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class InvalidAttributeDefinitionName: RuleBase, IBusinessRule
    {
        private IAttributeDefinition _name;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _name = meta.GetAttributeDefinition("AttributeDefinition.Name");
        }

        #region IBusinessRule Members

        public void Process(IBusinessRuleContext ctx)
        {
			ctx.AddPrevalidation(ConditionalThrow(Predicate.NotExpression(Expression.Function("dbo.ValidateCustomName", ctx.Final(_name)))));
		}

        #endregion
    }
}
