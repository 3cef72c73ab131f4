/*
 * Implementation of AlwaysTruePredicate, tagged with ImplementsEntityAttribute; it carries no
 * fields or logic of its own and passes id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(AlwaysTruePredicate))]
    sealed class AlwaysTruePredicateImpl : EntityImpl<AlwaysTruePredicate>, AlwaysTruePredicate {
        public AlwaysTruePredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
