/*
 * Entity implementation of IsHostedSystemPredicate via ImplementsEntityAttribute; it adds no
 * members and forwards id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsHostedSystemPredicate))]
    sealed class IsHostedSystemPredicateImpl : EntityImpl<IsHostedSystemPredicate>, IsHostedSystemPredicate {
        public IsHostedSystemPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
