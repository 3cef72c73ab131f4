/*
 * Refuses an attribute definition whose final AttributeType is not one of six fixed names. The
 * list is built once in InternalInitialize, which ignores its initializer. For example, Relation
 * passes, while Integer throws before the change.
 */
using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class InvalidAttributeType: RuleBase, IBusinessRule
    {
        private ListExpression _validattributetypes;

        private IAttributeDefinition _attributetype;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // The comparison is against these exact strings, so any further attribute type needs
            // its own entry here.
            _validattributetypes = Expression.List(
				Expression.Literal("Boolean", DbType.AnsiStringFixedLength),
				Expression.Literal("Numeric", DbType.AnsiStringFixedLength),
				Expression.Literal("Date", DbType.AnsiStringFixedLength),
				Expression.Literal("Text", DbType.AnsiStringFixedLength),
				Expression.Literal("LongText", DbType.AnsiStringFixedLength),
				Expression.Literal("Relation", DbType.AnsiStringFixedLength));

            _attributetype = meta.GetAttributeDefinition("AttributeDefinition.AttributeType");
        }

        #region IBusinessRule Members

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPrevalidation(ConditionalThrow(Predicate.NotIn(ctx.Final(_attributetype), _validattributetypes)));
        }

        #endregion
    }
}
