/*
 * Sealed entity class registered for IsCommitStreamNewAvailablePredicate via
 * ImplementsEntityAttribute; it has no members beyond a constructor passing id and repository to
 * EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsCommitStreamNewAvailablePredicate))]
    sealed class IsCommitStreamNewAvailablePredicateImpl : EntityImpl<IsCommitStreamNewAvailablePredicate>, IsCommitStreamNewAvailablePredicate {
        public IsCommitStreamNewAvailablePredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
