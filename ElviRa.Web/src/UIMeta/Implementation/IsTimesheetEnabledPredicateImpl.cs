/*
 * Entity implementation for IsTimesheetEnabledPredicate, marked by ImplementsEntityAttribute; it
 * holds no data and only hands id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsTimesheetEnabledPredicate))]
    sealed class IsTimesheetEnabledPredicateImpl : EntityImpl<IsTimesheetEnabledPredicate>, IsTimesheetEnabledPredicate {
        public IsTimesheetEnabledPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
