/*
 * Computes a request's read-only flag by ORing three independent reasons: its project's state,
 * missing update rights, and its own state. Initialize resolves the project-state path, CanUpdate
 * and AssetState attributes that GetExpression reads.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// Read-only if the project is at 128 or above, the user cannot update, or the request is at
	/// 192 or above other than 200.
	/// </summary>
	public class RequestIsReadOnly : IAttributeCalculation {
		private IAttributeDefinition _scopestate, _canupdate, _assetstate;
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		private readonly Expression _dead = (Expression)(byte)AssetState.Dead;

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_scopestate = assetType.GetAttributeDefinition("Scope.AssetState");
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
			_assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
		}

		public Expression GetExpression(ICalculationContext ctx) {
			var assetstate = ctx.GetExpression(_assetstate);

			// Template is excluded from the dead test, so a request in that state stays editable
			// unless its project is closed or the user lacks update rights. A request at Closed is
			// not locked by its own state, only by its project's.
			return Predicate.Or(
				Predicate.GreaterOrEqual(ctx.GetExpression(_scopestate), _closed),
				Predicate.NotExpression(ctx.GetExpression(_canupdate)),
				Predicate.And(Predicate.GreaterOrEqual(assetstate, _dead), Predicate.NotEqual(assetstate, (Expression)(byte)AssetState.Template)));
		}
	}
}
