/*
 * Retrieves an attribute bag for an asset oid and the given attribute definitions.
 */
namespace ElviRa
{
    public interface IFetchAttributeBag
    {
        IGetAttributeBag Retrieve(Oid oid, params IAttributeDefinition[] defs);
    }
}
