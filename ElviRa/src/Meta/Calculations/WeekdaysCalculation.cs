/*
 * Produces a numeric attribute by passing an asset's ChangeDateUTC and its RetireDateUTC to the
 * database function dbo.WeekdaysBetween, using the current date while RetireDateUTC is null.
 * Initialize must resolve both date attributes before GetExpression runs, and the value is
 * whatever that function returns.
 */
using System.Data;
using ElviRa.Relational;


namespace ElviRa.Meta.Calculations
{
	internal class WeekdaysCalculation : IAttributeCalculation
	{
        private static readonly LiteralExpression daysInWeekend = Expression.Literal(2, DbType.Int16);

        // Sunday is zero day of week - to avoid DATEFIRST changes
		private static readonly LiteralExpression sunday = Expression.Literal(0, DbType.Int16);	    
		private static readonly LiteralExpression saturday = Expression.Literal(6, DbType.Int16);	    


		private IAttributeDefinition _changeDate;
		private IAttributeDefinition _retireDate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_changeDate = assetType.GetAttributeDefinition("ChangeDateUTC");
			_retireDate = assetType.GetAttributeDefinition("RetireDateUTC");
		}

		public AttributeType ResultType { get { return AttributeType.Numeric; } }

		public Expression GetExpression(ICalculationContext ctx)
		{
			// Arguments go start first, then end; an unretired asset is measured up to the current
			// date.
			return Expression.Function("dbo.WeekdaysBetween", ctx.GetExpression(_changeDate), Expression.IfNull(ctx.GetExpression(_retireDate), Expression.CurrentDate()));
		}
	}
}
