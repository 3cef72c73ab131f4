/*
 * Deletable when the instigating user is the event's author and the event's AssetState is below
 * Deleted.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	internal class IsCalendarEventDeletable : IAttributeCalculation {
		private IAttributeDefinition _author;
		private IAttributeDefinition _assetState;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Both attributes are looked up on the metamodel by their CalendarEvent tokens, not on
			// the passed asset type.
			_author = meta.GetAttributeDefinition("CalendarEvent.Author");
			_assetState = meta.GetAttributeDefinition("CalendarEvent.AssetState");
		}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			// The & joins the two predicates, so both must hold.
			return IsEventCreatedByCurrentUser(ctx) & EventHasNotBeenDeleted(ctx);
		}

		private Predicate IsEventCreatedByCurrentUser(ICalculationContext ctx) {
			return Predicate.Equal(ctx.Instigator, ctx.GetExpression(_author));
		}

		private Predicate EventHasNotBeenDeleted(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetState), (Expression)(byte)AssetState.Deleted);
		}
	}
}
