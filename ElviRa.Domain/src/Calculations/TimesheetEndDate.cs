/*
 * Derives a timesheet's end date as six days after its BeginDate, giving a seven-day span counting
 * both ends.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class TimesheetEndDate : IAttributeCalculation {
        private IAttributeDefinition _beginDate;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _beginDate = assetType.GetAttributeDefinition("BeginDate");
        }

        public AttributeType ResultType {
            get { return AttributeType.Date; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            Expression begindateExpr = ctx.GetExpression(_beginDate);

            return GetEndDateExpression(begindateExpr);
        }

        /// <summary>
        /// Public and static so other code can apply the same end-date rule to any begin-date
        /// expression; a timesheet beginning on the 3rd ends on the 9th.
        /// </summary>
        public static Expression GetEndDateExpression(Expression beginDateExpr) {
            // running add of 6 days only works if timesheet is based on a week, potential breaking point.
            return Expression.DateAdd(DatePart.Day, 6, beginDateExpr);
        }
    }
}
