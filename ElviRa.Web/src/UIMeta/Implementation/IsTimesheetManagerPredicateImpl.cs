/*
 * ImplementsEntityAttribute binds IsTimesheetManagerPredicate to this sealed EntityImpl subclass,
 * which has no members beyond a constructor forwarding id and repository.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsTimesheetManagerPredicate))]
    sealed class IsTimesheetManagerPredicateImpl : EntityImpl<IsTimesheetManagerPredicate>, IsTimesheetManagerPredicate {
        public IsTimesheetManagerPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
