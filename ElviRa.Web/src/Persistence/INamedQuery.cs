using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Interface to initiate querying of a metadata persistence mechanism maintaining
    /// properly parameterized SQL queries.
    /// </summary>
    /// <typeparam name="T">The type of entity or integer which is returned from the query.</typeparam>
    public interface INamedQuery<T>
    {
        /// <summary>
        /// Runs against the data services and metadata model given by the caller.
        /// </summary>
        IList<T> Execute(IRetrieveData services, IMetaModel meta);
    }
}
