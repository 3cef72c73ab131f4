/*
 * Marks a timebox read-only when its State's Code equals the closed key, or when CanUpdate is
 * false.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class TimeboxIsReadOnly : IAttributeCalculation {
		private IAttributeDefinition _statecode, _canupdate;

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Follows the State relation to its Code, so closure is judged by that code rather
			// than by AssetState.
			_statecode = assetType.GetAttributeDefinition("State.Code");
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Either clause alone makes the timebox read-only.
			return Predicate.Or(
				Predicate.Equal(ctx.GetExpression(_statecode), TimeboxStateList.ClosedKeyExpression),
				Predicate.NotExpression(ctx.GetExpression(_canupdate)));
		}
	}
}
