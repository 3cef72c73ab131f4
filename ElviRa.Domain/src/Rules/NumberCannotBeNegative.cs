/*
 * Pre-validation over the attributes that the initializer selects: for each attribute given a new
 * value, adds a condition that its final value is below zero.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {

    public class NumberCannotBeNegative : RuleBase {
        private AttributeSelection _attributes;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _attributes = new AttributeSelection(initializer, meta);
        }

        public void Process(IBusinessRuleContext ctx) {
            foreach(IAttributeDefinition attribute in _attributes)
                if(ctx.HasNewValue(attribute)) {
                    Predicate condition =
                        Predicate.LessThan(ctx.Final(attribute), Expression.Zero());
                    ctx.AddPrevalidation(ConditionalThrow(condition, Name + "'" + attribute.Name + "'" + attribute.AssetType));
                }
        }
    }
}
