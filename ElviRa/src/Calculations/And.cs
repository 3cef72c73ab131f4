/*
 * Boolean calculation that resolves a comma-separated list of attribute names once, then makes
 * each attribute's expression a term of one And predicate.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Calculations
{
	public class And : IAttributeCalculation
	{
		private IAttributeDefinition[] _attribdefs;

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			// Names are split without trimming, and GetExpression must follow Initialize, since
			// _attribdefs stays null until then.
			var bits = initializer.Split(',');
			_attribdefs = new IAttributeDefinition[bits.Length];
			for (var i = 0; i < bits.Length; ++i)
			{
				_attribdefs[i] = assetType.GetAttributeDefinition(bits[i]);
			}
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			var result = Predicate.And(null);
			foreach (var def in _attribdefs)
			{
				result.Terms.Add(Predicate.OfExpression(ctx.GetExpression(def)));
			}
			return Expression.OfPredicate(result);
		}
	}
}
