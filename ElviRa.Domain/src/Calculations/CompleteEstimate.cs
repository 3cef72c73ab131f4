/*
 * Computes the completed share of an asset's estimate as a numeric query expression. Initialize
 * must run first, because it looks up IsCompleted and Estimate on the asset type for GetExpression
 * to read.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class CompleteEstimate : IAttributeCalculation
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
            // Complete = IsCompleted == true ? Estimate : 0
            //

            Expression estimate = ctx.GetExpression(_estimate);

            // A null estimate gives null on every path, since the first branch returns it as is
            // and the second branch skips it to the null default.
            CaseExpression caseExpr = Expression.Case(Expression.Null());
            // The boolean attribute expression serves directly as the branch condition.
            caseExpr.Add((Predicate) ctx.GetExpression(_iscompleted), estimate);
            caseExpr.Add(Predicate.IsNotNull(estimate), Expression.Zero());
            return caseExpr;
        }
    }
}
