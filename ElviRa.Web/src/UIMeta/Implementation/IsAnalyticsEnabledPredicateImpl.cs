/*
 * Entity implementation for IsAnalyticsEnabledPredicate, marked by ImplementsEntityAttribute; it
 * stores nothing itself and forwards id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsAnalyticsEnabledPredicate))]
    sealed class IsAnalyticsEnabledPredicateImpl : EntityImpl<IsAnalyticsEnabledPredicate>, IsAnalyticsEnabledPredicate {
        public IsAnalyticsEnabledPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
