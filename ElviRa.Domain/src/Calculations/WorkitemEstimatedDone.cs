using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
	///<summary>
	///Provides "Considered Done" for a work item: the detail estimate less the remaining to do.
	///</summary>
	public class WorkitemEstimatedDone: IAttributeCalculation
	{
		/// <summary>
		/// Both attributes are looked up once in Initialize, so GetExpression only turns them into
		/// SQL for the current query context.
		/// </summary>
		IAttributeDefinition detailestimate;
		IAttributeDefinition todo;

		public AttributeType ResultType { get { return AttributeType.Numeric; } }
		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) 
		{
			detailestimate = assetType.GetAttributeDefinition("DetailEstimate");
			todo = assetType.GetAttributeDefinition("ToDo");
		}
		public Expression GetExpression(ICalculationContext ctx)
		{
			// The subtraction is done in SQL, so if either side is null the result is null rather
			// than zero; for example 8 less 3 gives 5.
			return Expression.Subtraction(ctx.GetExpression(detailestimate), ctx.GetExpression(todo));
		}
	}
}
