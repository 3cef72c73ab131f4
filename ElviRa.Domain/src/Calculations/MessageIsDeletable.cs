/*
 * Lets a message be deleted only while it has not been sent, by negating its IsSent attribute.
 */
using System;
using ElviRa.Domain.Rules;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
	public class MessageIsDeletable : IAttributeCalculation
	{
		private IAttributeDefinition _isSent;

		#region Implementation of IAttributeCalculation
		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			// Takes the attribute name from MessageMetaRuleHelper, so this class and
			// MessageIsReadOnly read the same flag.
			_isSent = assetType.GetAttributeDefinition(MessageMetaRuleHelper.IsSentAttribute);
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			// NotAnd with the single IsSent operand yields its negation.
			return Predicate.NotAnd(ctx.GetExpression(_isSent));
		}
		#endregion
	}
}
