/*
 * Maps a filter name to a resolver key; the generator also reports its Context, and IFilterMeta
 * exposes one.
 */
namespace ElviRa.Web.Filters
{
    public interface IResolverKeyGenerator
    {
        string Context { get; }
        string ToKey(string name);
    }
}
