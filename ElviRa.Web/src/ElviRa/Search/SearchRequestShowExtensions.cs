/*
 * Is returns true when all bits of option are set and Has when any are; flags A|B with option A|C
 * gives false and true.
 */
namespace ElviRa.Search
{
    internal static class SearchRequestShowExtensions
    {
        public static bool Is(this SearchRequestShow flags, SearchRequestShow option)
        {
            return ((flags & option) == option);
        }

        public static bool Has(this SearchRequestShow flags, SearchRequestShow options)
        {
            return ((flags & options) != 0);
        }
    }
}
