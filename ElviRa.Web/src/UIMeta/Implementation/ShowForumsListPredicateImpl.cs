/*
 * Entity class registered for ShowForumsListPredicate by ImplementsEntityAttribute; it defines no
 * members and forwards id and repository to EntityImpl.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(ShowForumsListPredicate))]
    sealed class ShowForumsListPredicateImpl : EntityImpl<ShowForumsListPredicate>, ShowForumsListPredicate
    {
        public ShowForumsListPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
