/*
 * Entity class bound to BaseLicensePredicate by ImplementsEntityAttribute; apart from a
 * constructor that forwards id and repository to EntityImpl, it has no members.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(BaseLicensePredicate))]
    sealed class BaseLicensePredicateImpl : EntityImpl<BaseLicensePredicate>, BaseLicensePredicate {
        public BaseLicensePredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
