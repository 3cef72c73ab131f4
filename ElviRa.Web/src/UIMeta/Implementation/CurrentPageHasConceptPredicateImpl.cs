/*
 * Implements CurrentPageHasConceptPredicate as an entity through ImplementsEntityAttribute; the
 * class holds no data of its own, and its constructor only forwards id and repository to
 * EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(CurrentPageHasConceptPredicate))]
    sealed class CurrentPageHasConceptPredicateImpl : EntityImpl<CurrentPageHasConceptPredicate>, CurrentPageHasConceptPredicate {
        public CurrentPageHasConceptPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
