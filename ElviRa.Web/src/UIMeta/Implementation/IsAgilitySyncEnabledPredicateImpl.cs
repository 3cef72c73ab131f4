/*
 * Binds IsAgilitySyncEnabledPredicate to an EntityImpl subclass through ImplementsEntityAttribute;
 * it adds no fields or methods, only the id-and-repository constructor.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsAgilitySyncEnabledPredicate))]
    sealed class IsAgilitySyncEnabledPredicateImpl : EntityImpl<IsAgilitySyncEnabledPredicate>, IsAgilitySyncEnabledPredicate {
        public IsAgilitySyncEnabledPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
