/*
 * Computes cost of delay as the sum of Value, TimeCriticality and RiskReduction, counting any
 * missing one as zero. The result is null only when all three are null.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle calculation of the cost of delay
    /// </summary>
    public class EpicCostOfDelay : IAttributeCalculation
    {
        private IAttributeDefinition _value;
        private IAttributeDefinition _timeCriticality;
        private IAttributeDefinition _riskReduction;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _value = assetType.GetAttributeDefinition("Value");
            _timeCriticality = assetType.GetAttributeDefinition("TimeCriticality");
            _riskReduction = assetType.GetAttributeDefinition("RiskReduction");
        }

        public AttributeType ResultType { get { return AttributeType.Numeric; } }

        public Expression GetExpression(ICalculationContext ctx)
        {
            Expression value = ctx.GetExpression(_value);
            Expression timeCriticality = ctx.GetExpression(_timeCriticality);
            Expression riskReduction = ctx.GetExpression(_riskReduction);
            // True only when all three inputs are null; one present value makes it false.
            Expression valuesAreBlank = Predicate.IsNull(value) & Predicate.IsNull(timeCriticality) & Predicate.IsNull(riskReduction);

            // For example, Value 5, TimeCriticality null and RiskReduction 3 give 5 + (0 + 3) = 8.
            Expression valueExpression = Expression.Addition(value.IfNullThen(Expression.Zero()), (Expression.Addition(timeCriticality.IfNullThen(Expression.Zero()), riskReduction.IfNullThen(Expression.Zero()))));
            // The CASE defaults to null, returns null explicitly when the inputs are blank, and
            // returns the sum only when valuesAreBlank equals false.
            CaseExpression costOfDelay = Expression.Case(Expression.Null());
            costOfDelay.Add(Predicate.Equal(valuesAreBlank, Predicate.True()), Expression.Null());
            costOfDelay.Add(Predicate.Equal(valuesAreBlank, Predicate.False()), valueExpression);

            return costOfDelay;
        }
    }
}
