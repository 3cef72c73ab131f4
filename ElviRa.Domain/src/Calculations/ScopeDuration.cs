/*
 * Computes a scope's duration in days as the database date difference from BeginDate to EndDate.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScopeDuration : IAttributeCalculation {
        private IAttributeDefinition _begindate;
        private IAttributeDefinition _enddate;

        public AttributeType ResultType {
            get { return AttributeType.Duration; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _begindate = assetType.GetAttributeDefinition("BeginDate");
            _enddate = assetType.GetAttributeDefinition("EndDate");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            Expression GetBeginDate = ctx.GetExpression(_begindate);
            Expression GetEndDate = ctx.GetExpression(_enddate);
            // BeginDate is the start argument, so a scope from the 1st to the 8th of a month gives
            // 7.
            return Expression.DateDiff(DatePart.Day, GetBeginDate, GetEndDate);
        }
    }
}
