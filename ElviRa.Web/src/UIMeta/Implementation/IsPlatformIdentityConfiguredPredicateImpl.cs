/*
 * Registers the IsPlatformIdentityConfiguredPredicate implementation with
 * ImplementsEntityAttribute; the sealed class declares no state and only forwards its id and
 * repository arguments to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsPlatformIdentityConfiguredPredicate))]
    sealed class IsPlatformIdentityConfiguredPredicateImpl : EntityImpl<IsPlatformIdentityConfiguredPredicate>, IsPlatformIdentityConfiguredPredicate {
        public IsPlatformIdentityConfiguredPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
