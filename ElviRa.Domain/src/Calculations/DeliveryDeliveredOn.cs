/*
 * Exposes DeliveredOnUTC as a date attribute. The expression returns the stored value unchanged,
 * while FromDb holds a UTCToLocal transformer built from the metamodel's current time zone during
 * Initialize.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;
	using ElviRa.Utility;

	public class DeliveryDeliveredOn : IAttributeCalculation, ITransformCalculation {
		private IAttributeDefinition _deliveredOnDate;

		public ITransformer FromDb { get; protected set;}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_deliveredOnDate = assetType.GetAttributeDefinition("DeliveredOnUTC");
			FromDb = new UTCToLocal(meta.CurrentTimeZone);
		}

		public AttributeType ResultType => AttributeType.Date;

		public Expression GetExpression(ICalculationContext ctx) {
			return ctx.GetExpression(_deliveredOnDate);
		}
	}
}
