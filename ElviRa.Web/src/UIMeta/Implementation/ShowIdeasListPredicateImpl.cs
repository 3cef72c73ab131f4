/*
 * ImplementsEntityAttribute binds ShowIdeasListPredicate to this sealed class, which adds nothing
 * beyond the forwarding constructor.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(ShowIdeasListPredicate))]
    sealed class ShowIdeasListPredicateImpl : EntityImpl<ShowIdeasListPredicate>, ShowIdeasListPredicate {
        public ShowIdeasListPredicateImpl(string id, IEntityRepository repository) : base(id, repository) {}
    }
}
