/*
 * Computes the weighted shortest job first score as CostOfDelay divided by Swag, returning null
 * whenever Swag is zero or null.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle calculation of the weighted shortest job first score
    /// </summary>
    public class EpicWsjf : IAttributeCalculation
    {
        private IAttributeDefinition _costOfDelay;
        private IAttributeDefinition _swag;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _costOfDelay = assetType.GetAttributeDefinition("CostOfDelay");
            _swag = assetType.GetAttributeDefinition("Swag");
        }

        public AttributeType ResultType { get { return AttributeType.Numeric; } }

        public Expression GetExpression(ICalculationContext ctx)
        {
            Expression costOfDelay = ctx.GetExpression(_costOfDelay);
            Expression swag = ctx.GetExpression(_swag);

            CaseExpression wsjf = Expression.Case(Expression.Null());
            // The zero test comes before the division branch, so the division is reached only for
            // a nonzero Swag. For example, CostOfDelay 8 and Swag 4 give 2, Swag 0 gives null, and
            // a null CostOfDelay with Swag 4 gives a null quotient.
            wsjf.Add(Predicate.Equal(swag, Expression.Zero()), Expression.Null());
            wsjf.Add(Predicate.IsNull(swag), Expression.Null());
            wsjf.Add(Predicate.IsNotNull(swag), Expression.Division(costOfDelay, swag));

            return wsjf;
        }
    }
}
