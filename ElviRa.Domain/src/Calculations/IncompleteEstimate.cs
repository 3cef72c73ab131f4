/*
 * Computes the still-incomplete share of an asset's estimate as a numeric query expression.
 * Initialize reads IsCompleted and Estimate from the asset type, and GetExpression combines them
 * with the estimate itself as the CASE default.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class IncompleteEstimate : IAttributeCalculation
    {
        private IAttributeDefinition _iscompleted;
        private IAttributeDefinition _estimate;
        
        
        public AttributeType ResultType
        {
            get { return AttributeType.Numeric; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _iscompleted = assetType.GetAttributeDefinition("IsCompleted");
            _estimate = assetType.GetAttributeDefinition("Estimate");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            //
            // Incomplete = IsCompleted == true ? 0 : Estimate
            //

            Expression estimate = ctx.GetExpression(_estimate);

            CaseExpression caseExpr = Expression.Case(estimate);
            // This null test comes before the completion test, so a completed item with no
            // estimate stays null rather than becoming zero. For example, IsCompleted true with
            // Estimate null gives null, and with Estimate 5 gives 0.
            caseExpr.Add(Predicate.IsNull(estimate), Expression.Null());
            caseExpr.Add((Predicate) ctx.GetExpression(_iscompleted), Expression.Zero());
            return caseExpr;
        }
    }
}
