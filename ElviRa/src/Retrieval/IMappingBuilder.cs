/*
 * Builds typed object lists from assets through a fluent chain. IMappingBuilder.For or
 * ValidValuesFor starts an IMapping<T>. Each configuration method on IMappingIntermediate returns
 * IMapping<T>, so calls can chain until a terminal Retrieve, RetrievePagedResult, New or From
 * produces results. Compound OR filters use a separate pair of interfaces that hand control back
 * and forth, so a filter is always built as alternating terms and connectors.
 */
using System;
using System.Collections.Generic;
using NewRelic.Api.Agent;
using ElviRa.Contract;

namespace ElviRa.Retrieval {
    public interface IMappingBuilder {
        IMapping<T> For<T>() where T : new();
        IMapping<T> For<T>(string assetTypeToken) where T : new();
        /// <summary>
        /// The caller passes getNew, which builds each result item from its Oid; the mapping does
        /// not use T's parameterless constructor here, so T has no new() constraint.
        /// </summary>
        IMapping<T> ValidValuesFor<T, D>(string relationToken, D dto, Func<Oid, T> getNew);
        IMapping<T> ValidValuesFor<T>(string relationToken, string relativeToOid, Func<Oid, T> getNew);
    }

    public interface IMappingDataSource {
        IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType);
        object GetValue(Asset asset);
    }

    /// <summary>
    /// Each method starts a filter term and returns IMappingFilter&lt;T&gt;, where the chain may
    /// continue with an OR.
    /// </summary>
    public interface IMappingFilterTerm<T> {
        IMappingFilter<T> Where(string attributeName, object value);
        IMappingFilter<T> WhereExists(string attributeName);
        IMappingFilter<T> WhereNotExists(string attributeName);
    }

    public interface IMappingFilter<T> {
        /// <summary>
        /// Or returns a term, not a filter, so every Or must be followed by Where, WhereExists or
        /// WhereNotExists before the chain is complete again.
        /// </summary>
        IMappingFilterTerm<T> Or();
        IMappingFilter<T> OrWhere(string attributeName, object value);
        IMappingFilter<T> OrWhereExists(string attributeName);
    }

    public interface IMappingIntermediate<T> {
        IMapping<T> Map(IMappingDataSource dataSource, System.Action<T, object> mapAction);
        /// <summary>
        /// Unlike the object overload, the generic form gives the action a value typed as V.
        /// </summary>
        IMapping<T> Map<V>(IMappingDataSource dataSource, System.Action<T, V> mapAction);
        IMapping<T> Map(string attributeDefinitionName, System.Action<T, object> mapAction);
        IMapping<T> Map<V>(string attributeDefinitionName, System.Action<T, V> mapAction);
        IMapping<T> ConsiderDeleted();
        IMapping<T> WithinScopes(IEnumerable<Oid> oids);
        IMapping<T> WithinScopes(string scopeRelation, IEnumerable<Oid> oids);
        IMapping<T> WithinScopes(IEnumerable<string> scopeRelations, IEnumerable<Oid> oids);
        IMapping<T> OrderBy(string attributeDefinitionName, Order order);
        IMapping<T> OrderBy(string attributeDefinitionName);
        IMapping<T> TreeBy(string parentRelationName, bool provideRootsOnly, Action<T, T, int> visitItem);
        IMapping<T> ValidValuesFor(string relationToken, string oidToken);

        // WHERE to avoid having to pass oids to the Retrieve method 
        // (currently works for oids and collections of oids)
        IMapping<T> Where(string attributeName, object value);

        IMapping<T> WhereLess(string attributeName, object value);

        IMapping<T> WhereMore(string attributeName, object value);

        // OR - creates more complex filters
        IMapping<T> Where(System.Action<IMappingFilter<T>> filterMucking);

        IMapping<T> WhereNot(string attributeName, object value);
        IMapping<T> WhereExists(string attributeName);
        IMapping<T> WhereNotExists(string attributeName);
        IMapping<T> WhereNotClosed();
        IMapping<T> WhereNotDead();
        IMapping<T> WhereDeleted();
        /// <summary>
        /// skip gives how many items to pass over before the page; size gives how many the page
        /// holds.
        /// </summary>
        IMapping<T> Paging(int skip, int size);
        IMapping<T> Find(string queryText);
        IMapping<T> Find(IEnumerable<string> attributeNames, string queryText);
        IMapping<T> FuzzyFind(string queryText);
        IMapping<T> FuzzyFind(string attributeName, string searchText);
        IMapping<T> FuzzyFind(IEnumerable<string> attributeNames, string queryText);
        IMapping<T> Each(System.Action<T> initializer);
        IMapping<T> WithFilterContext(string key, object value);
        IMapping<T> Filter2Token(string token);
        IMapping<T> WithCustomQueryModification(System.Action<IQuery2> modifyQuery);
        IMapping<T> AsOf(object moment);
        IMapping<T> ExcludeTotalCount();
        IMapping<T> IncludeTotalCount();
    }

    public interface IMapping<T> : IMappingIntermediate<T> {
        T Retrieve(string oidToken);
        IList<T> Retrieve();
        PagedResult<T> RetrievePagedResult();
        T New(string contextOidToken);
        /// <summary>
        /// If returns only the intermediate interface, so the chain must call a configuration
        /// method, which returns IMapping&lt;T&gt;, before any Retrieve, New or From becomes
        /// available.
        /// </summary>
        IMappingIntermediate<T> If(bool condition);
        T From(Asset asset);
    }
}
