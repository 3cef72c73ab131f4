/*
 * Marks a message read-only exactly when its IsSent attribute is true.
 */
using System;
using ElviRa.Domain.Rules;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class MessageIsReadOnly : IAttributeCalculation
	{
		private IAttributeDefinition _isSent;

		public AttributeType ResultType {
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Uses the same helper-supplied IsSent name as MessageIsDeletable.
			_isSent = assetType.GetAttributeDefinition(MessageMetaRuleHelper.IsSentAttribute);
		}
		
		public Expression GetExpression(ICalculationContext ctx) {
			// OfExpression wraps the boolean attribute so it can serve as the predicate result.
			return Predicate.OfExpression(ctx.GetExpression(_isSent));
		}
	}
}
