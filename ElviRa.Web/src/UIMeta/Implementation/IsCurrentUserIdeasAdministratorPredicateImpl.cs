/*
 * Implementation of IsCurrentUserIdeasAdministratorPredicate, marked with
 * ImplementsEntityAttribute; it defines no data or behaviour of its own and hands its id and
 * repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsCurrentUserIdeasAdministratorPredicate))]
    sealed class IsCurrentUserIdeasAdministratorPredicateImpl : EntityImpl<IsCurrentUserIdeasAdministratorPredicate>, IsCurrentUserIdeasAdministratorPredicate
    {
        public IsCurrentUserIdeasAdministratorPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
