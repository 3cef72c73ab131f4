/*
 * Implementation of ShowIdeaUsersListPredicate marked with ImplementsEntityAttribute; it holds no
 * state, and its constructor only passes id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(ShowIdeaUsersListPredicate))]
    sealed class ShowIdeaUsersListPredicateImpl : EntityImpl<ShowIdeaUsersListPredicate>, ShowIdeaUsersListPredicate
    {
        public ShowIdeaUsersListPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
