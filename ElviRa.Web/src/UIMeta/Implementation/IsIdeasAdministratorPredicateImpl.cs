/*
 * ImplementsEntityAttribute maps IsIdeasAdministratorPredicate to this EntityImpl subclass; it
 * keeps no state, and its constructor only forwards the id and repository.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsIdeasAdministratorPredicate))]
    sealed class IsIdeasAdministratorPredicateImpl : EntityImpl<IsIdeasAdministratorPredicate>, IsIdeasAdministratorPredicate
    {
        public IsIdeasAdministratorPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
