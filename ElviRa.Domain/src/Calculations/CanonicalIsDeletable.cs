/*
 * Builds the default deletion test as one boolean expression: Initialize resolves CanUpdate and
 * AssetState on the given asset type, and GetExpression joins them with And, so Initialize must
 * run first.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	/// <summary>
	/// Default deletion rule: the item is updatable and its state strictly below Deleted.
	/// </summary>
	public class CanonicalIsDeletable : IAttributeCalculation {
		private readonly Expression _deleted = (Expression)(byte)AssetState.Deleted;
		private IAttributeDefinition _canupdate;
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType => AttributeType.Boolean;

		public virtual Expression GetExpression(ICalculationContext ctx) {
			// The cast means CanUpdate must resolve to a predicate expression; Deleted and every
			// later state fail.
			return Predicate.And((Predicate) ctx.GetExpression(_canupdate), Predicate.LessThan(ctx.GetExpression(_assetstate), _deleted));
		}
	}
}
