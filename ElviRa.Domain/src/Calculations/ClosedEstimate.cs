/*
 * Builds the numeric closed share of an asset's estimate as a query CASE expression. The estimate
 * is returned once EffectiveAssetState is Closed or higher, zero when the asset is still open, and
 * null when there is no estimate.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ClosedEstimate : OpenOrClosedEstimateBase
    {
        public override Expression GetExpression(ICalculationContext ctx)
        {
            //
            // closed = Open == true ? 0 : Estimate
            //

            Expression estimate = ctx.GetExpression(Estimate);

            // The first matching branch wins. A Closed asset with a null estimate yields that null
            // through the first branch.
            CaseExpression caseExpr = Expression.Case(Expression.Null());
            caseExpr.Add(Predicate.GreaterOrEqual(ctx.GetExpression(EffectiveAssetState), (Expression) (byte) AssetState.Closed), estimate);
            caseExpr.Add(Predicate.IsNotNull(estimate), Expression.Zero());
            return caseExpr;
        }
    }
}
