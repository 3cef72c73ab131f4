using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Model;

namespace ElviRa.Web.Persistence
{
    /// <summary>
    /// Define an application interface around what is essentially an object database.
    /// Consumers of this interface can invoke the basic persistence operations (save, delete)
    /// and execute queries to retrieve objects.
    /// </summary>
    public interface IDatabase
    {
        /// <summary>
        /// Finds an entity given a type and database id.
        /// </summary>
        /// <typeparam name="T">The type of entity to find.</typeparam>
        /// <param name="oid">The unique entity id to find.</param>
        /// <returns>An instance of the requested entity type populated with the values of the requested entity.</returns>
        T FindById<T>(string oid) where T : new();

        /// <summary>
        /// Like FindById but also returns deleted entities; the asset type token defaults to null.
        /// </summary>
        T FindByIdIncludingDeleted<T>(string oid, string assetTypeToken = null) where T : new();

        /// <summary>
        /// Saves the specified entity.
        /// </summary>
        /// <typeparam name="T">The type of entity to save.</typeparam>
        /// <param name="entity">The entity object to save.</param>
        void Save<T>(T entity);

        /// <summary>
        /// Factory method to construct a new instance of an entity with an initial parent type assigned.
        /// </summary>
        /// <typeparam name="T">The type of entity to instantiate.</typeparam>
        /// <param name="contextOid">The oid token of the parent context.</param>
        /// <returns>A new instance of the requested entity type.</returns>
        T New<T>(string contextOid);

        /// <summary>
        /// Executes a query to retrieve a list of entities. A query may return entities of more than one type,
        /// but they must all derive from the same basetype T.
        /// </summary>
        /// <typeparam name="T">The basetype of all objects returned in the query resultset.</typeparam>
        /// <param name="query">An initialized instance of the query object with any extra parameters to use when executing the query.</param>
        /// <returns>A list of returned entities populated by executing the query against the persistence store.</returns>
        IList<T> ExecuteQuery<T>(INamedQuery<T> query);

        /// <summary>
        /// Paged form of ExecuteQuery, returning a PagedResult.
        /// </summary>
        PagedResult<T> ExecutePagedQuery<T>(IPagedQuery<T> query);

        /// <summary>
        /// Deletes the requested entity from the database.
        /// </summary>
        /// <typeparam name="T">The class by which to delete the database object.</typeparam>
        /// <param name="oid">The id of the entity to be deleted.</param>
        void Delete<T>(string oid);

        /// <summary>
        /// Converts an identifier of an object type to a string representation suitable for fetching from
        /// the database.
        /// </summary>
        /// <param name="oid">OID of the entity to be converted to a key.</param>
        /// <returns>A string representation of the entity id that uniquely identifies this object.</returns>
        string ConvertOidToKey(string oid);

        /// <summary>
        /// Applies field updates to the entity with the given token and returns a string.
        /// </summary>
        string Save( string oidToken, System.Collections.Specialized.NameValueCollection updates );
        /// <summary>
        /// Non-generic delete by oid token only.
        /// </summary>
        void Delete( string oidToken );
        /// <summary>
        /// Runs the named operation on the entity with the given oid token.
        /// </summary>
        void Execute( string oidToken, string operationName );

        /// <summary>
        /// A generics static interface method to standardize the way IRetrieveData queries are formed and applied
        /// used by the web application layer
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="filterBy">The action that create a new filter for a mapping object for a query </param>
        /// <returns> An list of objects of the specified type </returns>
        IEnumerable<T> FindAllFiltered<T>(Action<IMapping<T>> filterBy) where T : new();
    }
}
