/*
 * Tests whether an item matches; the type parameter is contravariant, so a matcher of a base type
 * serves derived ones.
 */
namespace ElviRa.FilterableRepositories
{
    public interface IMatchA<in TMatched>
    {
        bool IsAMatch(TMatched item);
    }
}
