/*
 * Abstract base for boolean calculations: Initialize resolves the AssetState attribute through the
 * overridable InternalInitialize, and GetExpression returns whatever predicate the subclass builds
 * from the context.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public abstract class BuildProjectStateCheck : IAttributeCalculation
	{
		protected static readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		protected IAttributeDefinition _assetstate;

		protected abstract Predicate GetPredicate(ICalculationContext ctx);

		public AttributeType ResultType => AttributeType.Boolean;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			InternalInitialize(assetType);
		}

		/// <summary>
		/// An override that does not call this base version leaves _assetstate unset.
		/// </summary>
		protected virtual void InternalInitialize(IAssetType assettype) {
			_assetstate = assettype.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return GetPredicate(ctx);
		}
	}
}
