/*
 * Resolves a name to an object, either through the method or through the indexer.
 */
namespace ElviRa
{
    public interface INameResolver
    {
        object ResolveName(string name);
        object this[string name] { get; }
    }
}
