/*
 * Sealed entity implementation of UsingElviRaAuthenticationPredicate, registered through
 * ImplementsEntityAttribute; it keeps no data and hands its id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(UsingElviRaAuthenticationPredicate))]
    sealed class UsingElviRaAuthenticationPredicateImpl : EntityImpl<UsingElviRaAuthenticationPredicate>, UsingElviRaAuthenticationPredicate {
        public UsingElviRaAuthenticationPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
