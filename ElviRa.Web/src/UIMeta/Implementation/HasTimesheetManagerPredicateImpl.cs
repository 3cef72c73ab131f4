/*
 * Memberless entity class registered for HasTimesheetManagerPredicate by
 * ImplementsEntityAttribute; its constructor just forwards the id and repository to the EntityImpl
 * base.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(HasTimesheetManagerPredicate))]
    sealed class HasTimesheetManagerPredicateImpl : EntityImpl<HasTimesheetManagerPredicate>, HasTimesheetManagerPredicate {
        public HasTimesheetManagerPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
