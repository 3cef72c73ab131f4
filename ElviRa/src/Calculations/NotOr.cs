/*
 * Boolean calculation that resolves a comma-separated list of attribute names once, then makes
 * each attribute's expression a term of one NotOr predicate.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Calculations
{
	public class NotOr : IAttributeCalculation
	{
		private IAttributeDefinition[] _attribdefs;

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			var bits = initializer.Split(',');
			_attribdefs = new IAttributeDefinition[bits.Length];
            for (var i = 0; i < bits.Length; ++i)
			{
				_attribdefs[i] = assetType.GetAttributeDefinition(bits[i]);
			}
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
            // Terms are added in initializer order, and Initialize must have run first or the loop
            // meets a null array.
            var result = Predicate.NotOr(null);
			foreach (var def in _attribdefs)
			{
				result.Terms.Add(Predicate.OfExpression(ctx.GetExpression(def)));
			}
			return Expression.OfPredicate(result);
		}
	}
}
