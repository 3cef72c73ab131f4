using ElviRa.Meta;
using ElviRa.Retrieval;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Interface to initiate querying of a metadata persistence mechanism maintaining
    /// properly parameterized SQL queries.
    /// </summary>
    /// <typeparam name="T">The type of entity which is returned from the query.</typeparam>
    public interface IPagedQuery<T>
    {
        /// <summary>
        /// Paged version of a named query.
        /// </summary>
        PagedResult<T> Execute(IRetrieveData services, IMetaModel meta);
    }
}
