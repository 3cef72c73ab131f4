/*
 * Applies search-term filtering, tag search and default ordering to an existing query.
 */
namespace ElviRa.Search
{
    public interface ISearchQueryBuilder
    {
        void ApplyFind(IQuery2 query, string searchTerm);
        void ApplyTagFind(IQuery2 query, string searchTerm);
        void ApplyDefaultOrderBy(IQuery2 query);
    }
}
