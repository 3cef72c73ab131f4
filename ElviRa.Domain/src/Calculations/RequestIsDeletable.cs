/*
 * Lets a request be deleted when three conditions hold. Its scope's state must be below Closed or
 * equal to Deleted, and CanUpdate must be true. Its own state must be below Closed or equal to
 * Template.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	public class RequestIsDeletable : IAttributeCalculation {
		private IAttributeDefinition _scopestate, _canupdate, _assetstate;
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		private readonly Expression _deleted = (Expression)(byte)AssetState.Deleted;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Follows the Scope relation to read the owning scope's asset state.
			_scopestate = assetType.GetAttributeDefinition("Scope.AssetState");
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
			_assetstate = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
		}

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			// Both state expressions are fetched once and used in two comparisons each.
			var assetstate = ctx.GetExpression(_assetstate);
			var scopestate = ctx.GetExpression(_scopestate);

			// A scope in the Deleted state passes the first clause, so requests under a deleted
			// scope can still be deleted if the other clauses hold.
			return Predicate.And(
				Predicate.Or(
					Predicate.LessThan(scopestate, _closed),
					Predicate.Equal(scopestate, _deleted)),
				Predicate.OfExpression(ctx.GetExpression(_canupdate)),
				Predicate.Or(Predicate.LessThan(assetstate, _closed), Predicate.Equal(assetstate, (Expression)(byte)AssetState.Template)));
		}
	}
}
