/*
 * Decides whether an OKR session may be deleted by ANDing three conditions: update rights, a state
 * below Closed, and an empty filtered set of objectives. Initialize resolves the attributes that
 * GetExpression combines.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// A session is deletable when updatable, below state 128, and with no objectives outside the
	/// dead state.
	/// </summary>
	public class OkrSessionIsDeletable : IAttributeCalculation
	{
		private IAttributeDefinition _canUpdate, _okrObjectives, _assetstate;

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_canUpdate = assetType.GetAttributeDefinition("CanUpdate");
			// The filter text is built by concatenating the enum value into the string. Objectives
			// in the Dead state therefore drop out of the subquery and never block deletion.
			_okrObjectives = assetType.GetAttributeDefinition("OkrObjectives[AssetState!='" + AssetState.Dead + "']");
			_assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			var assetstate = ctx.GetExpression(_assetstate);

			return Predicate.And(
				Predicate.LessThan(assetstate, _closed),
				ctx.GetExpression(_canUpdate),
				Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_okrObjectives)));
		}

		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
	}
}
