/*
 * ImplementsEntityAttribute ties IsCommitStreamAvailablePredicate to this sealed EntityImpl
 * subclass, which adds no state and only forwards id and repository to its base.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsCommitStreamAvailablePredicate))]
    sealed class IsCommitStreamAvailablePredicateImpl : EntityImpl<IsCommitStreamAvailablePredicate>, IsCommitStreamAvailablePredicate {
        public IsCommitStreamAvailablePredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
