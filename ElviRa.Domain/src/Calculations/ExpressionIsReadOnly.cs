/*
 * Marks an expression read-only unless three helper conditions all hold: it belongs to the current
 * user, has not been redacted, and can be updated.
 */
using System;
using ElviRa.Domain.Rules;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ExpressionIsReadOnly : IAttributeCalculation
    {
        private ExpressionMetaRuleHelper _helper;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // Initialize must run before GetExpression, because GetExpression relies on this
            // helper.
            _helper = new ExpressionMetaRuleHelper(meta);
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Failing any single one of the three conditions is enough for a read-only result.
            return Predicate.NotAnd(_helper.ExpressionBelongsToCurrentUser(ctx), _helper.ExpressionHasNotBeenRedacted(ctx), _helper.ExpressionCanUpdate(ctx));
        }
    }
}
