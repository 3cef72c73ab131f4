/*
 * Implementation of IsIntelligenceDashboardEnabledPredicate registered through
 * ImplementsEntityAttribute; it adds no fields, properties or logic, and its constructor passes id
 * and repository straight to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsIntelligenceDashboardEnabledPredicate))]
    sealed class IsIntelligenceDashboardEnabledPredicateImpl : EntityImpl<IsIntelligenceDashboardEnabledPredicate>, IsIntelligenceDashboardEnabledPredicate
    {
        public IsIntelligenceDashboardEnabledPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
