/*
 * Tests whether a join type has the inner flag bit set.
 */
namespace ElviRa.Relational
{
    public static class JoinTypeExtensions
    {
        public static bool IsInner(this JoinType type)
        {
            return (type & JoinType._inner) == JoinType._inner;
        }
    }
}
