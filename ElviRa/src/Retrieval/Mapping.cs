/*
 * Builds one query for an asset type through fluent calls and turns each returned asset into a new
 * T. Map calls add a selected attribute together with an assignment, while filter, sort, paging,
 * find and tree calls change the one shared Query2. Retrieve or RetrievePagedResult then runs the
 * query through the retriever. Each asset becomes a T by creating it, applying the assignments in
 * the order they were added, and then running the Each initializers. Because every call changes
 * the same query, earlier settings carry into later retrievals on the same instance, including a
 * root Oid set by Retrieve(string).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Retrieval {
	internal class Mapping<T> : IMapping<T>, IMappingIntermediate<T> {
		/// <summary>
		/// Pairs a data source with the action that writes its value into the target; they are kept
		/// in a list so values are applied in the order Map was called.
		/// </summary>
		private struct Assignment {
			public IMappingDataSource DataSource;
			public Action<T, Object> MapAction;
		}

		private readonly IAssetType _assetType;
		private readonly IRetrieveData _retriever;
		private readonly IMetaModel _meta;
		private readonly Func<Oid, T> _getNew;
		private readonly Query2 _query;
		/// <summary>
		/// Set only by TreeBy; while it is null, projection does no parent lookup.
		/// </summary>
		private Action<T, T, int> _visitItem;
		private bool _provideRootsOnly;

		private readonly IList<Assignment> _assignments = new List<Assignment>();
		private readonly IList<Action<T>> _initializers = new List<Action<T>>();
		/// <summary>
		/// OrderBy calls are stacked here and folded into the query only at retrieval time.
		/// </summary>
		private readonly Stack<OrderBy> _orderBys = new Stack<OrderBy>();

		public Mapping(string assetTypeToken, IRetrieveData retriever, IMetaModel meta, Func<Oid, T> getNew) {
			_retriever = retriever;
			_meta = meta;
			_getNew = getNew;
			_assetType = _meta.GetAssetType(assetTypeToken);
			_query = new Query2(_assetType);
		}

		public IMapping<T> Map(IMappingDataSource dataSource, Action<T, Object> mapAction) {
			_assignments.Add(new Assignment { DataSource = dataSource, MapAction = mapAction });
			_query.Selection.Add(dataSource.GetSelection(_assetType));
			return this;
		}

		public IMapping<T> Map<V>(IMappingDataSource dataSource, Action<T, V> mapAction) {
			var convert = MapConversionHelper.GetTypeConversion(typeof(V));
			// The converter runs first and its result is cast to V; for a type without a converter
			// the raw value must already be a V, or the cast throws InvalidCastException.
			Action<T, object> converted = (t, value) => mapAction(t, (V)convert(value));
			return Map(dataSource, converted);
		}

		public IMapping<T> Map(string attributeDefinitionName, Action<T, Object> mapAction) {
			return Map(new AttributeMappingDataSource(attributeDefinitionName, _meta), mapAction);
		}

		public IMapping<T> Map<V>(string attributeDefinitionName, Action<T, V> mapAction) {
			return Map<V>(new AttributeMappingDataSource(attributeDefinitionName, _meta), mapAction);
		}

		public IMapping<T> ConsiderDeleted() {
			_query.ConsiderDeleted = true;
			return this;
		}

		public IMapping<T> ExcludeTotalCount() {
			_query.NeedTotal = false;
			return this;
		}

		public IMapping<T> IncludeTotalCount() {
			_query.NeedTotal = true;
			return this;
		}

		public T Retrieve(string oidToken) {
			var oid = Oid.FromToken(oidToken, _meta);
			if(oid.IsNull) {
				throw new ArgumentNullException("oidToken", "Cannot retrieve an asset with Oid NULL");
			}

			// Sets the root on the shared query, so it stays in effect for any later Retrieve call
			// on this mapping.
			_query.RootOid = oid;
			_query.RootRelation = _assetType.IDAttribute;
			var all = Retrieve();
			// An empty result throws AssetMissingException instead of returning default.
			if(all.Count > 0) {
				return all[0];
			}
			throw new AssetMissingException();
		}

		public IList<T> Retrieve() {
			// The default ordering is rebuilt on every call, then each stacked term is popped and
			// passed to MajorSort. Popping reverses call order: after OrderBy("A") and then
			// OrderBy("B"), B is applied first and A last. The stack ends up empty, so a later
			// retrieval does not apply these terms again.
			_query.OrderBy = new OrderBy(_query.AssetType.DefaultOrderByAttribute, Order.Ascending);
			while(_orderBys.Count != 0) {
				_query.OrderBy = _query.OrderBy.MajorSort(_orderBys.Pop()[0]);
			}
			var results = _retriever.Retrieve(_query);
			return ProjectItems(results);
		}

		private IList<T> ProjectItems(IQueryResult results) {
			var items = new Dictionary<Asset, T>();
			var provided = new List<T>();
			results.Assets.Recurse((asset, parent, depth) => {
				var t = ItemFromAsset(asset);
				if(_visitItem != null) {
					// Every visited asset is stored for this lookup, even when only roots are
					// provided.
					var parentItem = (parent == null) ? default(T) : items[parent];
					_visitItem(t, parentItem, depth);
				}
				items[asset] = t;
				// With provideRootsOnly, children are still built and passed to the visitor, but
				// only roots are returned, so children are reachable only through whatever the
				// visitor does with them.
				if(parent == null || !_provideRootsOnly) {
					provided.Add(t);
				}
			});
			// Order follows the visit order.
			return provided;
		}

		public PagedResult<T> RetrievePagedResult() {
			// Unlike Retrieve, this does not reset to the default ordering; stacked terms are
			// folded into whatever OrderBy the query already holds.
			while(_orderBys.Count != 0) {
				_query.OrderBy = _query.OrderBy.MajorSort(_orderBys.Pop()[0]);
			}

			var results = _retriever.Retrieve(_query);
			var items = ProjectItems(results);
			// Total comes from the query result, while Size and Start repeat the paging set on the
			// query.
			return new PagedResult<T> {
				Rows = items,
				Total = results.TotalAvailable,
				Size = _query.Paging.Size,
				Start = _query.Paging.Start
			};
		}

		private T ItemFromAsset(Asset asset) {
			// Mapped values are assigned before the Each initializers run, so initializers can
			// read them.
			var t = _getNew(asset.Oid);
			Assign(t, asset);
			Initialize(t);
			return t;
		}

		private void Initialize(T t) {
			foreach(var initialize in _initializers) {
				initialize(t);
			}
		}

		private void Assign(T t, Asset asset) {
			foreach(var assignment in _assignments) {
				var value = assignment.DataSource.GetValue(asset);
				// A null value skips the map action and leaves the property as _getNew produced
				// it; DB.Null is not null, so it reaches the converters.
				if(value != null) {
					assignment.MapAction(t, value);
				}
			}
		}

		public IMapping<T> WithinScopes(IEnumerable<Oid> oids) {
			// Uses the relation named "Scope".
			return ((IMappingIntermediate<T>)this).WithinScopes("Scope", oids);
		}

		public IMapping<T> WithinScopes(string scopeRelation, IEnumerable<Oid> oids) {
			IAttributeDefinition def;
			// Tries the name on this asset type first, then falls back to a full attribute token
			// from the meta model.
			if(!_assetType.TryGetAttributeDefinition(scopeRelation, out def)) {
				def = _meta.GetAttributeDefinition(scopeRelation);
			}
			_query.Filter.Include(def, oids);
			return this;
		}

		public IMapping<T> WithinScopes(IEnumerable<string> scopeRelations, IEnumerable<Oid> oids) {
			// Adds one Include filter per relation, each with the same Oids.
			scopeRelations.ForEach(r => WithinScopes(r, oids));
			return this;
		}
		
		public IMapping<T> OrderBy(string attributeDefinitionName, Order order) {
			var attribDef = _assetType.GetAttributeDefinition(attributeDefinitionName);
			_orderBys.Push(new OrderBy(attribDef, order));
			return this;
		}

		public IMapping<T> OrderBy(string attributeDefinitionName) {
			return OrderBy(attributeDefinitionName, Order.Ascending);
		}

		public T New(string contextOidToken) {
			return New(Oid.FromToken(contextOidToken, _meta));
		}

		private T New(Oid contextOid) {
			// The new asset comes from the retriever for the given context and is projected like a
			// retrieved one, so the mappings and initializers apply to it.
			var newAsset = _retriever.GetNewAsset(_assetType, contextOid);
			return ItemFromAsset(newAsset);
		}

		public IMapping<T> TreeBy(string parentRelationName, bool provideRootsOnly, Action<T, T, int> visitItem) {
			var relation = _assetType.GetAttributeDefinition(parentRelationName);
			_query.ParentRelation = relation;
			_provideRootsOnly = provideRootsOnly;
			_visitItem = visitItem;
			return this;
		}

		public IMapping<T> ValidValuesFor<D>(string relationToken, D dto) {
			var relation = _meta.GetAttributeDefinition(relationToken);
			_query.Filter.FromToken(ValidValuesHelper.GetValidValuesFilter(new DtoValueMap<D>(dto), relation), _meta);
			return this;
		}

		internal class DtoValueMap<D> : IMap<string, string> {
			private readonly D _dto;

			public DtoValueMap(D dto) {
				_dto = dto;
			}

			public string this[string key] {
				get {
					// A blank key asks the DTO for its own Oid, and any other key asks for the Oid
					// under that key; a blank result becomes the null Oid token.
					var oidString = key.IsBlank() ? AutoMapHelper<D>.GetOid(_dto) : AutoMapHelper<D>.GetOid(_dto, key);
					if(oidString.IsBlank()) {
						oidString = Oid.Null.Token;
					}
					return oidString;
				}
			}
		}

		public IMapping<T> ValidValuesFor(string relationToken, string oidToken) {
			var relative = Oid.FromToken(oidToken, _meta);
			var relation = _meta.GetAttributeDefinition(relationToken);
			// Builds an asset of the relation's owning type with the given Oid, so the
			// valid-values filter is computed relative to it; the returned filter token is then
			// loaded into the query.
			var filter = ValidValuesHelper.GetValidValuesFilter(new StandardAsset(relation.AssetType, relative), relation);
			_query.Filter.FromToken(filter, _meta);
			return this;
		}

		public IMappingIntermediate<T> If(bool condition) {
			// When the condition is false, returns a wrapper that ignores the next configuring
			// call and hands back this mapping, so the chain goes on unchanged.
			return condition ? this : new Skipper<T>(this);
		}

		public T From(Asset asset) {
			return ItemFromAsset(asset);
		}

		public IMapping<T> Where(string attributeName, object value) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			// For relation attributes a string is read as an Oid token and the filter uses the
			// parsed Oid; all other values pass through unchanged.
			if(attribute.AttributeType == AttributeType.Relation && value is string) {
				value = Oid.FromToken((string)value, _meta);
			}
			_query.Filter.Include(attribute, value);
			return this;
		}

		public IMapping<T> WhereNot(string attributeName, object value) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			if(attribute.AttributeType == AttributeType.Relation && value is string) {
				value = Oid.FromToken((string)value, _meta);
			}
			_query.Filter.Exclude(attribute, value);
			return this;
		}

		public IMapping<T> WhereExists(string attributeName) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			_query.Filter2.AddExistsTerm(true, attribute);
			return this;
		}

		public IMapping<T> WhereNotExists(string attributeName) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			_query.Filter2.AddExistsTerm(false, attribute);
			return this;
		}

		public IMapping<T> WhereNotClosed() {
			// Drops assets whose AssetState equals Closed by way of WhereNot; WhereNotDead does
			// the same for Dead.
			return ((IMapping<T>)this).WhereNot("AssetState", AssetState.Closed);
		}

		public IMapping<T> WhereNotDead() {
			return ((IMapping<T>)this).WhereNot("AssetState", AssetState.Dead);
		}

		public IMapping<T> WhereDeleted() {
			return ((IMapping<T>)this).Where("IsDeleted", true);
		}

		public IMapping<T> Where(Action<IMappingFilter<T>> filterMucking) {
			// The callback edits the query's filter directly through a MappingFilter wrapper;
			// nothing more is applied after it returns.
			var innerFilter = _query.Filter2;
			var filter = new MappingFilter<T>(innerFilter, _assetType);
			filterMucking(filter);
			return this;
		}

		public IMapping<T> WhereLess(string attributeName, object value) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			_query.Filter2.AddOperatorTerm(OpType.Less, true, attribute, value);
			return this;
		}

		public IMapping<T> WhereMore(string attributeName, object value) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			_query.Filter2.AddOperatorTerm(OpType.More, true, attribute, value);
			return this;
		}

		public IMapping<T> Paging(int start, int size) {
			_query.Paging = new Paging(start, size);
			return this;
		}

		public IMapping<T> Find(string queryText) {
			var attributes = GetSearchableFields();
			return Find(attributes, queryText);
		}

		public IMapping<T> Find(IEnumerable<string> attributeNames, string queryText) {
			var attributes = attributeNames.Select(ToAttributeFromNameOrToken);
			return Find(attributes, queryText);
		}

		private IMapping<T> Find(IEnumerable<IAttributeDefinition> attributes, string queryText) {
			var selection = new AttributeSelection(attributes);
			_query.Find = new QueryFind(selection, queryText);
			return this;
		}

		public IMapping<T> FuzzyFind(string queryText) {
			var attributes = GetSearchableFields();
			return FuzzyFind(attributes, queryText);
		}

		private List<IAttributeDefinition> GetSearchableFields() {
			var attributes = new List<IAttributeDefinition>();
			foreach(var type in _query.AssetType.Root.ConcreteAssetTypes) {
				// Collects the searchable attributes of every concrete type under the root,
				// replacing each with its Base when it has one; the list is not de-duplicated.
				var definitions = type.GetAllAttributeDefinitions().Where(def => def.IsSearchable);
				attributes.AddRange(definitions.Select(def => def.Base ?? def));
			}
			return attributes;
		}

		public IMapping<T> FuzzyFind(string attributeName, string queryText) {
			var attribute = _query.AssetType.GetAttributeDefinition(attributeName);
			return FuzzyFind(new[] { attribute }, queryText);
		}

		public IMapping<T> FuzzyFind(IEnumerable<string> attributeNames, string queryText) {
			var attributes = attributeNames.Select(ToAttributeFromNameOrToken);
			return FuzzyFind(attributes, queryText);
		}

		private IAttributeDefinition ToAttributeFromNameOrToken(string attributeNameOrToken) {
			// A dot marks a full token, which is resolved through the meta model; a bare name is
			// resolved on the query's asset type.
			if(attributeNameOrToken.Contains(".")) {
				return _meta.GetAttributeDefinition(attributeNameOrToken);
			}
			return _query.AssetType.GetAttributeDefinition(attributeNameOrToken);
		}

		private IMapping<T> FuzzyFind(IEnumerable<IAttributeDefinition> attributes, string queryText) {
			var tokens = queryText.SplitTokens();
			// A query with no tokens leaves any earlier Find in place.
			if(tokens.IsEmpty()) {
				return this;
			}
			var selection = new AttributeSelection(attributes);
			_query.Find = new QueryFind(selection, ApplyFuzzyFindToEachTerm(tokens));
			return this;
		}

		private string ApplyFuzzyFindToEachTerm(IEnumerable<string> searchTerms) {
			// Appends * to each term, quotes each one and joins them with AND: the tokens foo and
			// bar give "foo*" AND "bar*".
			var fuzzyTerms = searchTerms.Select(t => t + "*").ToArray();
			return string.Format(@"""{0}""", string.Join(@""" AND """, fuzzyTerms));
		}

		public IMapping<T> Each(Action<T> initializer) {
			_initializers.Add(initializer);
			return this;
		}

		public IMapping<T> WithFilterContext(string key, object value) {
			_query.FilterContext.Add(key, value);
			return this;
		}

		public IMapping<T> Filter2Token(string token) {
			// A null or whitespace token is ignored.
			if(!string.IsNullOrWhiteSpace(token)) {
				_query.Filter2.FromToken(token, _meta);
			}
			return this;
		}

		public IMapping<T> WithCustomQueryModification(Action<IQuery2> modifyQuery) {
			// The callback receives the live query, so its changes share state with all the other
			// calls.
			modifyQuery(_query);
			return this;
		}

		public IMapping<T> AsOf(object moment) {
			_query.MomentSlice = moment;
			return this;
		}
	}
}
