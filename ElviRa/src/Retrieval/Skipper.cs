/*
 * Stands in for a mapping when a condition is false: every member ignores its arguments and
 * returns the wrapped mapping. Mapping.If returns it so that exactly one configuring call is
 * dropped, after which the chain goes on with the real mapping and none of its state is touched.
 * Most members implement the interface explicitly and can be reached only through
 * IMappingIntermediate<T>; a few are public.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Retrieval {
	internal class Skipper<T> : IMappingIntermediate<T> {
		/// <summary>
		/// The mapping handed back by every call; Skipper keeps no other state.
		/// </summary>
		private readonly IMapping<T> _inner;

		public Skipper(IMapping<T> inner) {
			_inner = inner;
		}

		/// <summary>
		/// The data source and map action are dropped, so no attribute is selected and no
		/// assignment is added.
		/// </summary>
		public IMapping<T> Map(IMappingDataSource dataSource, Action<T, dynamic> mapAction) {
			return _inner;
		}

		public IMapping<T> Map<V>(IMappingDataSource dataSource, Action<T, V> mapAction) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.Map(string attributeDefinitionName, Action<T, dynamic> mapAction) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.Map<V>(string attributeDefinitionName, Action<T, V> mapAction) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.ConsiderDeleted() {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.ExcludeTotalCount() {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.IncludeTotalCount() {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WithinScopes(IEnumerable<Oid> oids) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WithinScopes(string scopeRelation, IEnumerable<Oid> oids) {
			return _inner;
		}

		public IMapping<T> WithinScopes(IEnumerable<string> scopeRelations, IEnumerable<Oid> oids) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.OrderBy(string attributeDefinitionName, Order order) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.OrderBy(string attributeDefinitionName) {
			return _inner;
		}

		/// <summary>
		/// The parent relation and visitor are discarded, leaving any earlier tree setting as it
		/// was.
		/// </summary>
		IMapping<T> IMappingIntermediate<T>.TreeBy(string parentRelationName, bool provideRootsOnly, Action<T, T, int> visitItem) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.ValidValuesFor(string relationToken, string oidToken) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.Where(string attributeName, object value) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereLess(string attributeName, object value) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereMore(string attributeName, object value) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereNot(string attributeName, object value) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereExists(string attributeName) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereNotExists(string attributeName) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereNotClosed() {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.WhereNotDead() {
			return _inner;
		}

		public IMapping<T> Where(Action<IMappingFilter<T>> filterMucking) {
			return _inner;
		}

		public IMapping<T> WhereDeleted() {
			return _inner;
		}

		/// <summary>
		/// Paging on the wrapped mapping stays as it was.
		/// </summary>
		IMapping<T> IMappingIntermediate<T>.Paging(int start, int size) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.Find(string queryText) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.Find(IEnumerable<string> attributeNames, string searchText) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.FuzzyFind(string queryText) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.FuzzyFind(string attributeName, string searchText) {
			return _inner;
		}

		IMapping<T> IMappingIntermediate<T>.FuzzyFind(IEnumerable<string> attributeNames, string searchText) {
			return _inner;
		}

		/// <summary>
		/// The initializer is dropped and never runs on projected items.
		/// </summary>
		IMapping<T> IMappingIntermediate<T>.Each(Action<T> initializer) {
			return _inner;
		}

		public IMapping<T> WithFilterContext(string key, object value) {
			return _inner;
		}

		public IMapping<T> Filter2Token(string token) {
			return _inner;
		}

		/// <summary>
		/// The callback is never invoked, so it can neither see nor change the query.
		/// </summary>
		public IMapping<T> WithCustomQueryModification(Action<IQuery2> modifyQuery) {
			return _inner;
		}

		public IMapping<T> AsOf(object moment) {
			return _inner;
		}
	}
}
