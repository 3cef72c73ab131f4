/*
 * Entity class bound to IsDeliveryInsightsAvailablePredicate by ImplementsEntityAttribute; the
 * only code is a constructor that forwards the id and repository unchanged to the EntityImpl base.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsDeliveryInsightsAvailablePredicate))]
    sealed class IsDeliveryInsightsAvailablePredicateImpl : EntityImpl<IsDeliveryInsightsAvailablePredicate>, IsDeliveryInsightsAvailablePredicate
    {
        public IsDeliveryInsightsAvailablePredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
