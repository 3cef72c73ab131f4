/*
 * Sealed entity class for IsIdeasEnabledPredicate, registered by ImplementsEntityAttribute; it has
 * no members except the forwarding constructor.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsIdeasEnabledPredicate))]
    sealed class IsIdeasEnabledPredicateImpl : EntityImpl<IsIdeasEnabledPredicate>, IsIdeasEnabledPredicate {
        public IsIdeasEnabledPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
