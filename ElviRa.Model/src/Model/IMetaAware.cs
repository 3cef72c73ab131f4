/*
 * Internal hook binding an entity to its oid or asset and a finder.
 */
namespace ElviRa.Model
{
    internal interface IMetaAware
    {
        void InitializeWith(Oid oid, IAssociationFinder finder);
        void InitializeWith(Asset asset, IAssociationFinder repository);
        Oid Oid { get; }
    }
}
