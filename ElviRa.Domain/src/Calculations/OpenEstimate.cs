/*
 * Builds the numeric open share of an asset's estimate. The estimate is returned while
 * EffectiveAssetState is below Closed, zero when the asset is closed, and null when the estimate
 * is null.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class OpenEstimate : OpenOrClosedEstimateBase
    {
        public override Expression GetExpression(ICalculationContext ctx)
        {
            //
            // Open = Closed == true ? 0 : Estimate
            //

            Expression estimate = ctx.GetExpression(Estimate);

            CaseExpression caseExpr = Expression.Case(Expression.Null());
            // A null state fails this comparison, so an asset with an estimate and no state falls
            // through to zero.
            caseExpr.Add(Predicate.LessThan(ctx.GetExpression(EffectiveAssetState), (Expression) (byte) AssetState.Closed), estimate);
            caseExpr.Add(Predicate.IsNotNull(estimate), Expression.Zero());
            return caseExpr;
        }
    }
}
