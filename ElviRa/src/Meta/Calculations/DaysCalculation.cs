/*
 * Computes a numeric attribute as the span from an asset's ChangeDateUTC to its RetireDateUTC, or
 * to the current date while RetireDateUTC is null. The retire (or current) date minus the change
 * date is cast to DbType.Single. Initialize must resolve both attributes before GetExpression
 * runs.
 */
using System.Data;
using ElviRa.Relational;


namespace ElviRa.Meta.Calculations
{
	internal class DaysCalculation : IAttributeCalculation
	{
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
			Expression left = ctx.GetExpression(_changeDate);
			IfNullExpression right = Expression.IfNull(ctx.GetExpression(_retireDate), Expression.CurrentDate());
			return Expression.Cast(Expression.Subtraction(right, left), DbType.Single);
		}
	}
}
