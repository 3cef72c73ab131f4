/*
 * Entity class tied to IsLegacyProjectWorkspaceEnabledPredicate by ImplementsEntityAttribute; it
 * carries nothing of its own, and its single constructor forwards the id and repository to the
 * EntityImpl base.
 */
namespace ElviRa.Web.UIMeta.Implementation
{
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;

    [ImplementsEntityAttribute(typeof(IsLegacyProjectWorkspaceEnabledPredicate))]
    sealed class IsLegacyProjectWorkspaceEnabledPredicateImpl : EntityImpl<IsLegacyProjectWorkspaceEnabledPredicate>, IsLegacyProjectWorkspaceEnabledPredicate
    {
        public IsLegacyProjectWorkspaceEnabledPredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
    }
}
