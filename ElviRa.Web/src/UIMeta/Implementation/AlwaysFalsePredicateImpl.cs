/*
 * Registered through ImplementsEntityAttribute as the implementation of AlwaysFalsePredicate; it
 * declares no members and only hands its id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(AlwaysFalsePredicate))]
    sealed class AlwaysFalsePredicateImpl : EntityImpl<AlwaysFalsePredicate>, AlwaysFalsePredicate {
        public AlwaysFalsePredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
