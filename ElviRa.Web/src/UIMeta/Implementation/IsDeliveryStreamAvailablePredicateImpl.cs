/*
 * Registers this sealed class as the IsDeliveryStreamAvailablePredicate implementation through
 * ImplementsEntityAttribute; it holds no fields and only passes id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsDeliveryStreamAvailablePredicate))]
    sealed class IsDeliveryStreamAvailablePredicateImpl : EntityImpl<IsDeliveryStreamAvailablePredicate>, IsDeliveryStreamAvailablePredicate
    {
        public IsDeliveryStreamAvailablePredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
