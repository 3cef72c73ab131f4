/*
 * Gives a timebox's length in days as the database date difference from BeginDate to EndDate, the
 * same calculation ScopeDuration uses.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class TimeboxDuration : IAttributeCalculation {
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
            Expression begin = ctx.GetExpression(_begindate);
            Expression end = ctx.GetExpression(_enddate);

            // BeginDate comes first, so a timebox from the 1st to the 15th gives 14.
            return Expression.DateDiff(DatePart.Day, begin, end);
        }
    }
}
