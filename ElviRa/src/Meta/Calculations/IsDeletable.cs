/*
 * Builds a boolean attribute that is true only when the asset can be updated, is custom, is not
 * canned and has a state below Deleted. Initialize must resolve the four attributes on the asset
 * type before GetExpression is called.
 */
using ElviRa.Relational;

namespace ElviRa.Meta.Calculations
{
    public class IsDeletable: IAttributeCalculation
	{
		private IAttributeDefinition _canupdate;
		private IAttributeDefinition _iscustom;
		private IAttributeDefinition _iscanned;
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
			_iscustom = assetType.GetAttributeDefinition("IsCustom");
			_iscanned = assetType.GetAttributeDefinition("IsCanned");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.Boolean; } }

		public Expression GetExpression(ICalculationContext ctx)
		{
			// The last test compares the state's byte value, so Deleted and any state numbered
			// above it make the whole And false.
			return Predicate.And(
				Predicate.OfExpression(ctx.GetExpression(_canupdate)),
				Predicate.OfExpression(ctx.GetExpression(_iscustom)),
				Predicate.NotExpression(ctx.GetExpression(_iscanned)),
				Predicate.LessThan(ctx.GetExpression(_assetstate), (byte)AssetState.Deleted)
			);
		}
	}
}
