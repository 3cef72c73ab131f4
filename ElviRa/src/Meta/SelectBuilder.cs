/*
 * Builds one batched relational query for assets, runs it, and turns the result rows into a tree
 * of assets. The ISelectStatement methods collect selected attributes, filters, context, search
 * terms and ordering. Further builders can hang off a builder: multivalue sub-selects, custom
 * sub-selects, a single child statement, related sub-selects and group levels. Execute builds
 * filters and ID columns across that tree, adds view security and deleted-row exclusion, and then
 * runs the shared Batch once. It then loads the main result and its sub-results into one DataSet
 * linked by DataRelations, and walks the rows to create assets, reaching child rows through those
 * relations. Grouping and parent-relation paging reshape the top-level list afterwards. All
 * builders share Batch, Map and Generate, so every sub-statement travels in the same batch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Relational;

namespace ElviRa.Meta {
    /// <summary>
    /// Subclasses supply the selection and projection statements, the filter and the main join;
    /// this base class holds everything that is common to them, from query building through result
    /// loading.
    /// </summary>
    internal abstract class SelectBuilder : ISelectStatement {
        /// <summary>
        /// Keyed first by attribute name and then by asset type token. Because lookups walk the
        /// Base chain, a selection registered for a base type also serves assets of derived types.
        /// </summary>
        private readonly AttributeDefinitionMap<AssetTypeMap<SelectedAttribute>> SelectedAttributes = new AttributeDefinitionMap<AssetTypeMap<SelectedAttribute>>();
        /// <summary>
        /// Maps a relation attribute name and an asset type to the sub-select builder whose rows
        /// hold that attribute's values for the asset.
        /// </summary>
        private readonly AttributeDefinitionMap<AssetTypeMap<SelectBuilder>> MultivalueAttributes = new AttributeDefinitionMap<AssetTypeMap<SelectBuilder>>();
        /// <summary>
        /// Filled by SetSubSelect. Context, filter building, deleted exclusion and result loading
        /// are all forwarded to these builders.
        /// </summary>
        private readonly IList<SubSelectBuilder> _multiselects = new List<SubSelectBuilder>();
        public readonly IList<CustomSubSelectBuilder> CustomSubSelects = new List<CustomSubSelectBuilder>();
        /// <summary>
        /// Related-asset sub-selects added by GetSubSelect. Unlike the single child statement,
        /// there can be any number of these.
        /// </summary>
        private readonly IList<SubSelectBuilder> _subselects = new List<SubSelectBuilder>();
        /// <summary>
        /// Order is significant: index i is group depth i, both in the group key stacks and in
        /// _grouplists.
        /// </summary>
        private readonly IList<SelectBuilder> _groupselects = new List<SelectBuilder>();
        /// <summary>
        /// Parallel to _groupselects: entry i holds the group assets loaded by builder i.
        /// </summary>
        private readonly IList<AssetList> _grouplists = new List<AssetList>();
        /// <summary>
        /// Group assets of every level, indexed by Oid. Filled with Add, so the same Oid appearing
        /// twice across levels throws.
        /// </summary>
        private readonly IDictionary<Oid, Asset> _groupassets = new Dictionary<Oid, Asset>();
        /// <summary>
        /// Keyed by a stack of group Oids from the root down to one level. The structural comparer
        /// lets a freshly built Stack with the same sequence find an existing entry.
        /// </summary>
        private readonly IDictionary<Stack,Asset> _groups = new Dictionary<Stack, Asset>(new CollectionStructuralEqualityComparer());

        /// <summary>
        /// Generate, Batch and Map are passed on to every sub-builder created here, so aliases stay
        /// unique across the whole batch.
        /// </summary>
        public readonly AliasGenerator Generate;
        public readonly Batch Batch;
        public readonly IDictionary Map;
        private SelectedAttribute _idattribute;
        /// <summary>
        /// Stays null until a sub-select is created. While it is null, LoadSubResultsIntoDataSet
        /// neither sets a primary key nor loads any sub-results.
        /// </summary>
        private RecordKey _primarykey;
        private SelectBuilder _childstatement;
        public readonly Expression Instigator;
        private SearchBuilder _searchBuilder;
        private SelectColumn _hierarchyoutsidekey;
        private RecordKey _hierarchykeys;
        private RecordKey _selectionKey;
        private SelectedAttribute _groupidcol;
        /// <summary>
        /// Relation from the parent builder's result table to this builder's table. GetChildrenOf
        /// and the parent's loaders use it to fetch child rows.
        /// </summary>
        public DataRelation DataRelation;
        private ParentRelationPaging _parentrelationpaging;
        /// <summary>
        /// When set, paged Execute goes through ExecuteParentRelation, and LoadAssets nests the
        /// loaded assets under each other by parent Oid.
        /// </summary>
        private SelectedAttribute _parentrelation;
        private KeySet _keyset;

        protected SelectBuilder(IDictionary map, Batch batch, AliasGenerator generate, Expression instigator) {
            Map = map;
            Batch = batch;
            Generate = generate;
            Instigator = instigator;
        }

        /// <summary>
        /// Enlists the ID attribute on the projection join, then recurses into the child, group and
        /// related sub-select builders. Multivalue and custom sub-selects are not visited here.
        /// </summary>
        public void EnlistAssetOid() {
            _idattribute = ProjectionMain.AssetType.IDAttribute.Enlist(ProjectionMain);

            if(_childstatement != null) {
                _childstatement.EnlistAssetOid();
            }

            foreach(SelectBuilder builder in _groupselects) {
                builder.EnlistAssetOid();
            }

            foreach(SubSelectBuilder builder in _subselects) {
                builder.EnlistAssetOid();
            }
        }

        abstract public SelectStatement SelectionStatement { get; }

        abstract public SimpleSelectStatement ProjectionStatement { get; }

        protected abstract WhereFilterTermGroup Filter { get; }

        abstract public AssetJoin SelectionMain { get; set; }

        /// <summary>
        /// By default the key is the projection join's ID plus, when sliced, its moment column; see
        /// GetKeyColumns.
        /// </summary>
        protected virtual RecordKey GetPrimaryKey() {
            return new RecordKey(GetKeyColumns(ProjectionMain));
        }

        private RecordKey EnlistPrimaryKey() {
            return _primarykey ?? (_primarykey = GetPrimaryKey());
        }

        /// <summary>
        /// Returns one column (ID) for an unsliced join and two (ID, Moment) for a sliced one.
        /// Sub-selects depend on the moment column being last.
        /// </summary>
        protected SelectColumn[] GetKeyColumns(AssetJoin mainAssetJoin) {
            List<SelectColumn> columns = new List<SelectColumn> { mainAssetJoin.EnlistColumn(mainAssetJoin.MainTable["ID"]) };
            Expression momentSlice = mainAssetJoin.JoinMomentSlice;
            // The join counts as unsliced only when its slice is the very object Expression.Null()
            // returns.
            if(!ReferenceEquals(momentSlice, Expression.Null())) {
                columns.Add(mainAssetJoin.SelectStatement.Select(momentSlice, Generate.Alias("Moment")));
            }
            return columns.ToArray();
        }

        /// <summary>
        /// Maps the enlisted key columns onto DataColumns of the projection result. It requires
        /// _primarykey to be set.
        /// </summary>
        private DataColumn[] PrimaryKeyDataColumns => _primarykey.RelationKey(ProjectionStatement.Result);

        /// <summary>
        /// An attribute whose type cannot be normalized to the selection type is silently ignored.
        /// </summary>
        private void Select(AttributeDefinition attribdef) {
            if(NormalizeQueryAttribute(ref attribdef)) {
                attribdef.SetSelect(this);
            }
        }

        /// <summary>
        /// Each filter term is combined with the existing ones using And.
        /// </summary>
        private void Where( bool polarity, AttributeDefinition attribdef, object value) {
            Filter.Attribute(OpType.And, polarity, attribdef, value);
        }

        /// <summary>
        /// Context goes to the main join and to every multivalue sub-select, so their rows are
        /// restricted the same way.
        /// </summary>
        private void Context(ContextMap map, bool polarity, AssetType contexttype, object value) {
            SelectionMain.ApplyContext(map, polarity, contexttype, value);

            foreach(var builder in _multiselects) {
                builder.Context(map, polarity, contexttype, value);
            }
        }

        /// <summary>
        /// The first call creates the search builder and inner-joins its temp table on ID, which
        /// drops every row that has no search match. Later calls reuse the same table and only add
        /// further search attributes.
        /// </summary>
        private void Find(AttributeDefinition attribdef, string search) {
            if(_searchBuilder == null) {
                _searchBuilder = new SearchBuilder(Batch, Map, Generate, Instigator);
                SelectionMain.MainTable
                    .InnerJoin(_searchBuilder.TempTable, Generate.Alias("Search"))
                    .OnFieldEqual("ID", SelectionMain.AssetIdentity);

                // When a filter context exists, the matched IDs are also published under "$Search"
                // as a subquery, so filter expressions can refer to them.
                if(FilterContext != null) {
                    SimpleSelectStatement selectStatement = new SimpleSelectStatement();
                    FromClause from = selectStatement.From(_searchBuilder.TempTable, Generate.Alias("SearchResults"));
                    selectStatement.Select(from["ID"]);
                    FilterContext["$Search"] = Expression.Subquery(selectStatement);
                }
            }
            if(NormalizeQueryAttribute(ref attribdef)) {
                attribdef.SetFind(search, _searchBuilder);
            }
        }

        private void OrderBy(AttributeDefinition attribdef, Order direction) {
            if(NormalizeQueryAttribute(ref attribdef)) {
                attribdef.SetOrder(direction, SelectionMain);
            }
        }

        public Expression SuggestedOrder { get; set; }

        /// <summary>
        /// Returns null when the relation does not fit the selection type; GetChildStatement and
        /// GetSubSelect both handle that null.
        /// </summary>
        private SubSelectBuilder CreateChildStatement(AttributeDefinition relation, bool recurse) {
            if(!NormalizeQueryAttribute(ref relation))
                return null;
            return relation.TreeBy(this, relation, recurse);
        }

        private SelectBuilder CreateGroupStatement(AttributeDefinition relation) {
            if(!NormalizeQueryAttribute(ref relation)) {
                return null;
            }
            return relation.GroupBy(this);
        }

        /// <summary>
        /// If the attribute's type Is the selection type, the definition is kept as is. If instead
        /// the selection type Is the attribute's type, the definition is swapped, by name, for the
        /// selection type's own one. Any other pairing returns false and the caller skips the
        /// attribute.
        /// </summary>
        public bool NormalizeQueryAttribute(ref AttributeDefinition attribdef) {
            if(!attribdef.AssetType.Is(SelectionMain.AssetType)) {
                if(SelectionMain.AssetType.Is(attribdef.AssetType)) {
                    attribdef = SelectionMain.AssetType.GetAttributeDefinition(attribdef.Name);
                } else {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds this builder's result table, followed by its sub-results, to the DataSet. It
        /// returns this so the caller can chain Referencing.
        /// </summary>
        private SelectBuilder LoadResultsIntoDataSet(DataSet ds) {
            DataTable resulttable = ProjectionStatement.Result;
            ds.Tables.Add(resulttable);

            LoadSubResultsIntoDataSet(ds, resulttable);

            return this;
        }

        /// <summary>
        /// Builders that are loaded as sub-results must override this to relate their table to the
        /// parent key; the base version throws.
        /// </summary>
        protected virtual void Referencing(DataSet ds, DataColumn[] parentkey) {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Each sub-builder's table is added to the DataSet and then related to this table's
        /// primary key. The key must be set on the result table first, because Referencing receives
        /// it.
        /// </summary>
        protected void LoadSubResultsIntoDataSet(DataSet ds, DataTable resulttable) {
            if(_primarykey != null) {
                resulttable.PrimaryKey = PrimaryKeyDataColumns;

                foreach(SubSelectBuilder multiselect in _multiselects) {
                    multiselect.LoadResultsIntoDataSet(ds).Referencing(ds, resulttable.PrimaryKey);
                }

                if(_childstatement != null) {
                    _childstatement.LoadResultsIntoDataSet(ds).Referencing(ds, resulttable.PrimaryKey);
                }

                foreach(SubSelectBuilder subselect in _subselects) {
                    subselect.LoadResultsIntoDataSet(ds).Referencing(ds, resulttable.PrimaryKey);
                }

                foreach(CustomSubSelectBuilder customSubSelect in CustomSubSelects) {
                    customSubSelect.LoadResultsIntoDataSet(ds).Referencing(ds, resulttable.PrimaryKey);
                }
            }
        }

        /// <summary>
        /// Builds every asset first, then arranges them. Without a parent relation each asset is
        /// top-level. With one, each asset gets an empty child list and is indexed by Oid (a
        /// duplicate Oid throws). Each asset whose parent Oid is among the loaded assets becomes
        /// that parent's child; the rest become top-level.
        /// </summary>
        private AssetList LoadAssets(IEnumerable<DataRow> rows, ElviRa.Data.IDataStore store, IAssetCreator assetCreator) {
            List<AssetInfo> loadedinfos = rows.Select(row => LoadAsset(row, store, assetCreator)).ToList();

            AssetList assets = new AssetList();
            if(_parentrelation == null) {
                foreach(AssetInfo assetInfo in loadedinfos) {
                    IncludeTopAsset(assets, assetInfo);
                }
            } else {
                IDictionary<Oid,Asset> parentassets = new Dictionary<Oid, Asset>();
                foreach(AssetInfo assetInfo in loadedinfos) {
                    Asset asset = assetInfo.Asset;
                    asset.LoadChildren(new AssetList());
                    parentassets.Add(asset.Oid, asset);
                }
                List<AssetInfo> toplevelassets = new List<AssetInfo>(); 
                foreach(AssetInfo assetInfo in loadedinfos) {
                    if(!parentassets.TryGetValue(assetInfo.ParentKey, out var parentasset)) {
                        toplevelassets.Add(assetInfo);
                    } else {
                        parentasset.Children.Add(assetInfo.Asset);
                    }
                }

                // Paging applies only to top-level assets. Example: 4 top-level assets with Start
                // 2 and Count 3 include indices 2 and 3, and Total is 4.
                int start = 0;
                int count = toplevelassets.Count;
                if(_parentrelationpaging != null) {
                    _parentrelationpaging.Total = toplevelassets.Count;
                    if(_parentrelationpaging.IsPaged) {
                        start = _parentrelationpaging.Start;
                        count = _parentrelationpaging.Count;
                    }
                }
                // Stops at whichever comes first, the end of the list or the requested count, so
                // an oversized Count is harmless.
                while(start < toplevelassets.Count && count > 0) {
                    IncludeTopAsset(assets, toplevelassets[start]);
                    start += 1;
                    count -= 1;
                }
            }

            // When groups exist, the flat list is discarded here and replaced by the group tree.
            assets = GroupAssets(assets);
            return assets;
        }

        /// <summary>
        /// When grouping, the asset is also placed under its leaf group; GroupAssets later returns
        /// those groups instead of this list.
        /// </summary>
        private void IncludeTopAsset(AssetList assetlist, AssetInfo assetinfo) {
            assetlist.Add(assetinfo.Asset);
            if(assetinfo.GroupKey != null) {
                AssignToLeafGroup(assetinfo.Asset, assetinfo.GroupKey);
            }
        }

        /// <summary>
        /// Child statements are loaded recursively for this row before its parent key and group
        /// keys are read.
        /// </summary>
        private AssetInfo LoadAsset(DataRow row, ElviRa.Data.IDataStore store, IAssetCreator assetCreator) {
            Oid ido = (Oid)_idattribute.GetValue(row, store);
            Asset asset = assetCreator.CreateNewAsset(ido);

            LoadSingleValueAttributes(asset, row, store);
            LoadMultiValueAttributes(asset, row, store);
            LoadCustomSubSelectAttributes(asset, row, store);
            LoadChildAssets(asset, row, store, assetCreator);

            Oid parentkey = null;
            if(_parentrelation != null) {
                parentkey = (Oid)_parentrelation.GetValue(row, store);
            }

            Stack groupkey = null;
            if(HasGroups) {
                groupkey = GetAssetGroupKeys(row, store);
            }

            return new AssetInfo(asset, parentkey, groupkey);
        }
        
        private void LoadSingleValueAttributes(Asset asset, DataRow row, ElviRa.Data.IDataStore store) {
            foreach(var siblings in SelectedAttributes) {
                LoadAttribute(asset, siblings, row, store);
            }
        }

        private void LoadCustomSubSelectAttributes(Asset asset, DataRow row, ElviRa.Data.IDataStore store) {
            foreach(CustomSubSelectBuilder customSubSelect in CustomSubSelects) {

                // Child rows from the custom sub-select are bucketed by their definition-column
                // string. Each selected attribute then picks the bucket that matches its own
                // definition.
                DataRow[] subrows = row.GetChildRows(customSubSelect.DataRelation);
                IEnumerable<IGrouping<string, DataRow>> groups = subrows.GroupBy(cr => cr[customSubSelect.DefinitionColumn.Index] as string);

                // Example: if the attribute's token maps to definition "X", only the rows whose
                // definition column is "X" feed that attribute.
                foreach(var siblings in customSubSelect.SelectedAttributes) {
                    SelectedAttribute selectedAttribute = siblings[asset.AssetType];
                    if(selectedAttribute != null) {
                        AttributeDefinition attrdef = selectedAttribute.AttributeDefinition;
                        string definition = customSubSelect.CustomAttributeDefinitions[attrdef.Token];
                        List<DataRow> group = groups.FirstOrDefault(group => @group.Key == definition)?.ToList();
                        if(group != null) {
                            if(attrdef.IsMultivalue) {
                                LoadMultivalueAttribute(asset, siblings, group, store);
                            } else {
                                // since this is a one to many relationship, IGrouping will only ever yield a single result.
                                LoadAttribute(asset, siblings, group.First(), store);
                            }
                        } else {
                            // this column was wrong type for the definition (subselect/union will return first type)
                            // or value is null in the db. Either way, it is null. 
                            asset.LoadAttribute(attrdef, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each multivalue relation that has a sub-select for this asset's type, that builder's
        /// child rows supply the values of each of its selected attributes.
        /// </summary>
        private void LoadMultiValueAttributes(Asset asset, DataRow row, ElviRa.Data.IDataStore store) {
            foreach(var siblings in MultivalueAttributes) {
                SelectBuilder multiselect = siblings[asset.AssetType];
                if(multiselect != null) {
                    DataRow[] multirows = row.GetChildRows(multiselect.DataRelation);
                    foreach(var siblings2 in multiselect.SelectedAttributes) {
                        LoadMultivalueAttribute(asset, siblings2, multirows, store);
                    }
                }
            }
        }
        
        /// <summary>
        /// The single child statement fills the asset's Children; each related sub-select fills the
        /// related-asset list of its own relation attribute.
        /// </summary>
        private void LoadChildAssets( Asset asset, DataRow row, ElviRa.Data.IDataStore store, IAssetCreator assetCreator) {
            if(_childstatement != null) {
                asset.LoadChildren(_childstatement.GetChildrenOf(row, store, assetCreator));
            }

            foreach(SubSelectBuilder subselect in _subselects) {
                asset.LoadRelatedAssets(subselect.RelationAttribute, subselect.GetChildrenOf(row, store, assetCreator));
            }
        }

        /// <summary>
        /// Child rows come through this builder's DataRelation from the parent builder's row. A
        /// hierarchy turns them into a tree rather than a flat list.
        /// </summary>
        private AssetList GetChildrenOf(DataRow parentRow, ElviRa.Data.IDataStore store, IAssetCreator assetCreator) {
            DataRow[] childrows = parentRow.GetChildRows(DataRelation);
            if(HasHierarchy) {
                return LoadHierarchy(parentRow, childrows, store, assetCreator);
            }
            return LoadAssets(childrows, store, assetCreator);
        }

        /// <summary>
        /// The explicit interface members cast to the concrete types, so passing another
        /// IAttributeDefinition or IAssetType implementation throws InvalidCastException.
        /// </summary>
        void ISelectStatement.Select(IAttributeDefinition attribdef) {
            Select((AttributeDefinition) attribdef);
        }

        void ISelectStatement.Where(bool polarity, IAttributeDefinition attribdef, object value) {
            Where(polarity, (AttributeDefinition) attribdef, value);
        }

        void ISelectStatement.Find(AttributeSelection sel, string value) {
            foreach(AttributeDefinition attribdef in sel) {
                Find(attribdef, value);
            }
        }

        IFilter ISelectStatement.Filter => Filter;

        void ISelectStatement.Context(ContextMap map, bool polarity, IAssetType contexttype, object value) {
            Context(map, polarity, (AssetType) contexttype, value);
        }

        void ISelectStatement.OrderBy(IAttributeDefinition attribdef, Order direction) {
            OrderBy((AttributeDefinition) attribdef, direction);
        }

        public bool RetrieveDeleted { get; set; }

        /// <summary>
        /// Enlists the attribute on the projection join so that each row carries its parent Oid;
        /// null clears the relation.
        /// </summary>
        IAttributeDefinition ISelectStatement.ParentRelation {
            set {
                _parentrelation = value == null ? null : ((AttributeDefinition)value).Enlist(ProjectionMain);
            }
        }

        AssetList ISelectStatement.Execute(ElviRa.Data.IDataStore store) {
            return ((ISelectStatement) this).Execute(store, StandardAssetCreator.Singleton);
        }

        /// <summary>
        /// Filters, ID columns, security and deleted exclusion all have to be added to the
        /// statements before store.Execute runs the Batch; nothing is added after that.
        /// </summary>
        AssetList ISelectStatement.Execute(ElviRa.Data.IDataStore store, IAssetCreator assetCreator) {
            // Only when the configuration flag is on, the instigator is a null expression and
            // deleted rows are wanted does the projection join receive the inner promotion.
            if(MetaConfiguration.OptimizeMetaEventChangeSelect && Instigator.Type == ExpressionType.Null && RetrieveDeleted) {
                ProjectionMain.ReceiveInnerPromotion();
            }

            BuildFilter();
            EnlistAssetOid();
            SelectionMain.ApplyViewSecurity();

            if(!RetrieveDeleted)
                ExcludeDeleted();

            PreExecute();
            // One call runs every statement in the shared Batch, including all sub-select and
            // group statements.
            store.Execute(Batch);

            DataSet ds = new DataSet();
            LoadResultsIntoDataSet(ds);

            // Group assets must be indexed before LoadAssets, because AssignToLeafGroup looks them
            // up in _groupassets.
            if(HasGroups) {
                LoadGroupAssetLists(store);
            }

            return LoadAssets(ProjectionStatement.Result.Rows.Cast<DataRow>(), store, assetCreator);
        }

        /// <summary>
        /// Recurses through every kind of sub-builder so that each statement in the batch gets its
        /// predicate.
        /// </summary>
        protected virtual void BuildFilter() {
            Filter.BuildPredicate(this);

            foreach(var builder in _multiselects) {
                builder.BuildFilter();
            }

            if(_childstatement != null) {
                _childstatement.BuildFilter();
            }

            foreach(var builder in _groupselects) {
                builder.BuildFilter();
            }

            foreach(var builder in _subselects) {
                builder.BuildFilter();
            }

            foreach(var customSubSelect in CustomSubSelects) {
                customSubSelect.BuildFilter();
            }
        }

        /// <summary>
        /// Deleted rows are excluded on the selection join and its descendants and on the
        /// projection's descendants, and then in every sub-builder.
        /// </summary>
        protected virtual void ExcludeDeleted() {
            SelectionMain.ExcludeDeletedOnSelf();
            SelectionMain.ExcludeDeletedOnDescendants();
            ProjectionMain.ExcludeDeletedOnDescendants();

            foreach(var builder in _multiselects) {
                builder.ExcludeDeleted();
            }

            if(_childstatement != null) {
                _childstatement.ExcludeDeleted();
            }

            foreach(var builder in _groupselects) {
                builder.ExcludeDeleted();
            }

            foreach(var builder in _subselects) {
                builder.ExcludeDeleted();
            }

            foreach(var customSubSelect in CustomSubSelects) {
                customSubSelect.ExcludeDeleted();
            }
        }

        AssetList ISelectStatement.Execute(ElviRa.Data.IDataStore store, int start, int count, out int total, bool needTotal) {
            return ((ISelectStatement) this).Execute(store, start, count, out total, needTotal, StandardAssetCreator.Singleton);
        }
        /// <summary>
        /// Dispatch order: a parent relation pages in memory after loading; start 0 with
        /// int.MaxValue means no paging; anything else pages in SQL.
        /// </summary>
        AssetList ISelectStatement.Execute(ElviRa.Data.IDataStore store, int start, int count, out int total, bool needTotal, IAssetCreator assetCreator) {
            if(_parentrelation != null) {
                return ExecuteParentRelation(start, count, store, out total, assetCreator);
            }
            
            if(start == 0 && count == int.MaxValue) {
                return ExecuteNonPaged(store, out total, assetCreator);
            }

            return ExecutePaged(start, count, store, out total, needTotal, assetCreator);
        }

        /// <summary>
        /// Total is the number of projected rows, which can exceed the top-level count when groups
        /// or parent relations nest assets.
        /// </summary>
        private AssetList ExecuteNonPaged(ElviRa.Data.IDataStore store, out int total, IAssetCreator assetCreator) {
            AssetList assets = ((ISelectStatement) this).Execute(store, assetCreator);
            total = ProjectionStatement.Result.Rows.Count;
            return assets;
        }

        /// <summary>
        /// SelectionStatement must be a PagedSelectStatement; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        private AssetList ExecutePaged(int start, int count, ElviRa.Data.IDataStore store, out int total, bool needTotal, IAssetCreator assetCreator) {
            PagedSelectStatement pagedSelectStatement = (PagedSelectStatement) SelectionStatement;
            pagedSelectStatement.PageStart = start;
            pagedSelectStatement.PageSize = count;

            if(needTotal) {
                // The total comes back through a batch output parameter, so it is only read after
                // Execute has run.
                pagedSelectStatement.Total = Batch.OutputParameter(Generate.Alias("total"), DbType.Int32);
            }

            // Ordering by ID ascending gives the pages a fixed order. In a full-history selection
            // the same ID repeats, so the audit begin column is added as a tie-breaker.
            SelectionMain.AssetType.IDAttribute.SetOrder(Order.Ascending, SelectionMain);
            if(SelectionMain.IsFullHistorical) {
                SelectionStatement.OrderBy(SelectionMain.BeginAudits, Sort.Ascending);
            }

            AssetList assets = ((ISelectStatement) this).Execute(store, assetCreator);
            // -1 marks that no total was asked for.
            total = needTotal ? (int) pagedSelectStatement.Total.Value : -1;
            return assets;
        }

        /// <summary>
        /// Hook that runs after filters and security are in place and just before the Batch
        /// executes.
        /// </summary>
        protected virtual void PreExecute() {}

        /// <summary>
        /// The requested page is stored for LoadAssets to apply to top-level assets, and total is
        /// their count before paging.
        /// </summary>
        private AssetList ExecuteParentRelation(int start, int count, ElviRa.Data.IDataStore store, out int total, IAssetCreator assetCreator) {
            _parentrelationpaging = new ParentRelationPaging(start, count);
            AssetList assets = ((ISelectStatement)this).Execute(store, assetCreator);
            total = _parentrelationpaging.Total;
            return assets;
        }

        /// <summary>
        /// Only one child statement exists: later calls return the first one whatever relation they
        /// pass. A null result is not cached, so creation is retried on the next call.
        /// </summary>
        ISelectStatement ISelectStatement.GetChildStatement(IAttributeDefinition relation, bool recurse) {
            return _childstatement ?? (_childstatement = CreateChildStatement((AttributeDefinition) relation, recurse));
        }

        /// <summary>
        /// Each call adds a new, deeper group level.
        /// </summary>
        ISelectStatement ISelectStatement.GetGroupStatement(IAttributeDefinition relation) {
            SelectBuilder groupstatement = CreateGroupStatement((AttributeDefinition) relation);
            // The group statement is added only if CreateGroupStatement returned one.
            if(groupstatement != null) {
                _groupselects.Add(groupstatement);
            }
            return groupstatement;
        }

        /// <summary>
        /// Not cached: each call adds another sub-select, even for the same relation.
        /// </summary>
        ISelectStatement ISelectStatement.GetSubSelect(IAttributeDefinition relation, bool recurse) {
            SubSelectBuilder subselect = CreateChildStatement((AttributeDefinition) relation, recurse);
            if(subselect != null) {
                _subselects.Add(subselect);
            }
            return subselect;
        }

        public virtual AssetJoin ProjectionMain => SelectionMain;

        /// <summary>
        /// Two selections of the same attribute for the same type token keep the first, because the
        /// AssetTypeMap setter ignores later writes.
        /// </summary>
        public void AddSelectedAttribute(SelectedAttribute selectedattribute) {
            AssetTypeMap<SelectedAttribute> mm = SelectedAttributes[selectedattribute.AttributeDefinition];
            mm[selectedattribute.AttributeDefinition.AssetType] = selectedattribute;
        }

        /// <summary>
        /// Matches by reference, so an equal definition held as a different object is not found.
        /// </summary>
        public SelectBuilder GetSubSelect(AttributeDefinition relationattribute) {
            return _multiselects.FirstOrDefault(multiselect => ReferenceEquals(multiselect.RelationAttribute, relationattribute));
        }

        public CustomSubSelectBuilder GetCustomSubSelect(AttributeType customValueType) {
            return CustomSubSelects.FirstOrDefault(customSubSelect => customSubSelect.ValueType == customValueType);
        }
        
        /// <summary>
        /// Only SubSelectBuilder instances are accepted; any other SelectBuilder throws
        /// InvalidCastException.
        /// </summary>
        public void SetSubSelect(SelectBuilder multiselect) {
            SetSubSelect((SubSelectBuilder) multiselect);
        }

        private void SetSubSelect(SubSelectBuilder multiselect) {
            _multiselects.Add(multiselect);
            AttributeDefinition relationattribute = multiselect.RelationAttribute;
            
            AssetTypeMap<SelectBuilder> mm = MultivalueAttributes[relationattribute];
            mm[relationattribute.AssetType] = multiselect;
        }

        /// <summary>
        /// The key order matters: LoadHierarchy reads column 0 as the parent key and column 1 as
        /// the child key.
        /// </summary>
        public void SetHierarchy(SelectColumn outsidekeycol, SelectColumn parentkeycol, SelectColumn childkeycol) {
            _hierarchyoutsidekey = outsidekeycol;
            _hierarchykeys = new RecordKey(new[] { parentkeycol, childkeycol });
        }

        private bool HasHierarchy => _hierarchykeys != null;

        /// <summary>
        /// Example: outside key 10, with rows (parent 10, child 11) and (parent 11, child 12).
        /// Asset 11 goes into list 10 and takes list 11 as its children, and asset 12 is added to
        /// that same list 11. Because lists are shared by key, row order does not matter. Rows
        /// whose parent never links back to key 10 end up in lists that are not returned.
        /// </summary>
        private AssetList LoadHierarchy(DataRow parentrow, IEnumerable<DataRow> childrows, ElviRa.Data.IDataStore store, IAssetCreator assetCreator) {
            object outsidekeyvalue = parentrow[_hierarchyoutsidekey.Index];
            DataColumn[] keycols = _hierarchykeys.RelationKey(ProjectionStatement.Result);
            DataColumn parentkeycol = keycols[0];
            DataColumn childkeycol = keycols[1];

            IDictionary<object, AssetList> lists = new Dictionary<object, AssetList> { { outsidekeyvalue, new AssetList() } };
            foreach(DataRow row in childrows) {
                object childkeyvalue = row[childkeycol];
                object parentkeyvalue = row[parentkeycol];
                Asset hierarchyasset = LoadAsset(row, store, assetCreator).Asset;

                if(!lists.TryGetValue(parentkeyvalue, out AssetList parentlist)) {
                    parentlist = new AssetList();
                    lists.Add(parentkeyvalue, parentlist);
                }
                parentlist.Add(hierarchyasset);

                if(!lists.TryGetValue(childkeyvalue, out AssetList childlist)) {
                    childlist = new AssetList();
                    lists.Add(childkeyvalue, childlist);
                }
                hierarchyasset.LoadChildren(childlist);
            }

            return lists[outsidekeyvalue];
        }

        /// <summary>
        /// Created on first use over the selection statement; sub-selects read parent keys through
        /// this key set.
        /// </summary>
        public KeySet KeySet => _keyset ?? (_keyset = KeySet.Create(SelectionStatement, Batch, Generate));

        public string TranslateKey(FromClause.Field key) {
            return KeySet.EnlistKey(key);
        }

        /// <summary>
        /// Uses this builder's moment slice and no identity column.
        /// </summary>
        public SubSelectBuilder CreateSubSelect(AssetType assettype, AttributeDefinition relationattribute) {
            return CreateSubSelect(assettype, relationattribute, SelectionMain.JoinMomentSlice, null);
        }

        /// <summary>
        /// Adds a sub-statement to the Batch that reads the key set table as _PARENT and copies the
        /// selection key into it. It enlists the primary key so that LoadSubResultsIntoDataSet will
        /// later link the sub-results.
        /// </summary>
        public SubSelectBuilder CreateSubSelect(AssetType assettype, AttributeDefinition relationattribute, Expression momentsliceexpr, FromClause.Field identity) {
            KeySet ks = KeySet;
            SimpleSelectStatement subselect = new SimpleSelectStatement();
            Batch.Comment(relationattribute.Token);
            Batch.Statements.Add(subselect);

            FromClause correlation = subselect.From(ks.Table, Generate.Alias("_PARENT"));
            EnlistPrimaryKey();
            SelectColumn[] fkeycols = EnlistForeignKeyColumns(subselect, correlation, ks);

            // When both slices exist, the sub-select uses the parent's own moment value. With the
            // base key (ID, Moment) that is fkeycols[1].
            if(!ReferenceEquals(momentsliceexpr, Expression.Null()) && !ReferenceEquals(SelectionMain.JoinMomentSlice, Expression.Null())) {
                momentsliceexpr = fkeycols[fkeycols.Length - 1].Expression;
            }

            System.Func<Expression> identityGetter = MakeIdentityGetter(identity, correlation, ks);

            SubSelectBuilder subselectbuilder = new SubSelectBuilder(assettype, relationattribute, subselect, new RecordKey(fkeycols), correlation, Batch, Map, Generate, Instigator, momentsliceexpr, identityGetter);

            return subselectbuilder;
        }

        /// <summary>
        /// Same construction as CreateSubSelect, but for a custom attribute projection.
        /// </summary>
        public CustomSubSelectBuilder CreateCustomSubSelect(AttributeDefinition customattribute, Expression momentsliceexpr, FromClause.Field identity){
            KeySet ks = KeySet;
            SimpleSelectStatement subselect = new SimpleSelectStatement();
            Batch.Comment($"Custom {customattribute.AttributeType} Projection");
            Batch.Statements.Add(subselect);

            FromClause correlation = subselect.From(ks.Table, Generate.Alias("_PARENT"));
            EnlistPrimaryKey();
            SelectColumn[] fkeycols = EnlistForeignKeyColumns(subselect, correlation, ks);

            if(!ReferenceEquals(momentsliceexpr, Expression.Null()) && !ReferenceEquals(SelectionMain.JoinMomentSlice, Expression.Null())) {
                momentsliceexpr = fkeycols[fkeycols.Length - 1].Expression;
            }

            System.Func<Expression> identityGetter = MakeIdentityGetter(identity, correlation, ks);

            CustomSubSelectBuilder subselectbuilder = new CustomSubSelectBuilder(customattribute, subselect, new RecordKey(fkeycols), correlation, Batch, Map, Generate, Instigator, momentsliceexpr, identityGetter);

            return subselectbuilder;
        }

        /// <summary>
        /// Returns null when no identity is given.
        /// </summary>
        private static System.Func<Expression> MakeIdentityGetter(FromClause.Field identity, FromClause correlation, KeySet keyset) {
            if(identity != null) {
                // this closure defers evaluation of the column until join because some paths do not instantiate this
                // column.
                return () => correlation[keyset.EnlistKey(identity)];
            }
            return null;
        }

        /// <summary>
        /// Each selection key column is registered in the key set and selected under its original
        /// alias, so the sub-result's key columns match the parent key by alias.
        /// </summary>
        private SelectColumn[] EnlistForeignKeyColumns(SimpleSelectStatement stmt, FromClause correlation, KeySet keyset) {
            RecordKey parentkey = EnlistSelectionKey();
            SelectColumn[] fkeycol = new SelectColumn[parentkey.Count];

            for(int n = 0; n < fkeycol.Length; ++n) {
                SelectColumn pkcol = parentkey[n];
                string key = keyset.EnlistKey(pkcol);
                FromClause.Field pk = correlation[key];
                fkeycol[n] = stmt.Select(pk, pkcol.Alias);
            }
            return fkeycol;
        }

        /// <summary>
        /// Cached. After ResetSelectionKey the next call recomputes it, which affects only
        /// sub-selects created after that point.
        /// </summary>
        protected RecordKey EnlistSelectionKey() {
            return _selectionKey ?? (_selectionKey = GetSelectionKey());
        }

        protected void ResetSelectionKey() {
            _selectionKey = null;
        }

        protected virtual RecordKey GetSelectionKey() {
            return new RecordKey(GetKeyColumns(SelectionMain));
        }

        /// <summary>
        /// Adds a GROUPKEY column to correlatedto, wraps it in a DISTINCT subquery, and adds an
        /// outer statement over that subquery to the Batch. The group builder receives the outer
        /// GROUPKEY field as its key.
        /// </summary>
        public SelectBuilder CreateGroupSelect(AssetType assettype, AttributeDefinition relationattribute, SimpleSelectStatement correlatedto, Expression fkfield) {
            SimpleSelectStatement subselect = new SimpleSelectStatement { Distinct = true };
            FromClause correlation = subselect.From(correlatedto, Generate.Alias("_DETAIL"));
            FromClause.Field outerkey = correlation[correlatedto.Select(fkfield, Generate.Alias("GROUPKEY")).Alias];

            SimpleSelectStatement exists = new SimpleSelectStatement();
            Batch.Statements.Add(exists);

            FromClause parent = exists.From(subselect, Generate.Alias("_GROUP"));
            outerkey = parent[subselect.Select(outerkey, Generate.Alias("GROUPKEY")).Alias];

            GroupSelectBuilder groupselectbuilder = new GroupSelectBuilder(assettype, relationattribute, exists, outerkey, Batch, Map, Generate, Instigator, SelectionMain.JoinMomentSlice);

            return groupselectbuilder;
        }

        /// <summary>
        /// The group builder's column is read from this builder's rows in GetAssetGroupKeys, to
        /// tell which group each row belongs to.
        /// </summary>
        public void SetGroup(SelectedAttribute groupidcol) {
            _groupidcol = groupidcol;
        }

        private bool HasGroups => _groupselects.Count > 0;

        /// <summary>
        /// Kept in the shared Map under "_FilterContext", so every builder that uses the same Map
        /// sees the same context.
        /// </summary>
        public IDictionary FilterContext {
            get { return (IDictionary) Map["_FilterContext"]; }
            set { Map["_FilterContext"] = value; }
        }

        /// <summary>
        /// Subclasses that have a correlation override this; the base version throws.
        /// </summary>
        public virtual FromClause Correlation => throw new System.NotSupportedException();

        /// <summary>
        /// Walks from the leaf key towards the root, popping one level each time, and stops at the
        /// first prefix that is already registered or whose group Oid is unknown. Example: keys A
        /// (root) and B give first (B,A), which stores a clone of B, and then (A), which stores A
        /// itself. A later key (C,A) stores a clone of C and stops at (A).
        /// </summary>
        private void EnsureGroupsExist(Stack originalkeys) {
            // The copy leaves the caller's key untouched; the stored key is copied again because
            // keys keeps being popped.
            Stack keys = (Stack) originalkeys.Clone();
            while(keys.Count > 0) {
                if(_groups.ContainsKey(keys) || !_groupassets.TryGetValue((Oid) keys.Peek(), out Asset group)) {
                    break;
                }

                // Below the root the group is cloned, so the same group asset can sit under
                // different parents, each with its own Children.
                _groups.Add((Stack) keys.Clone(), (keys.Count > 1) ? group.Clone() : group);
                keys.Pop();
            }
        }

        /// <summary>
        /// Pushed in level order, so the bottom of the stack is level 0 and the top is the deepest
        /// group.
        /// </summary>
        private Stack GetAssetGroupKeys(DataRow row, ElviRa.Data.IDataStore store) {
            Stack assetgroupkeys = new Stack();
            foreach(SelectBuilder builder in _groupselects) {
                Oid o = (Oid) builder._groupidcol.GetValue(row, store);
                assetgroupkeys.Push(o);
            }
            return assetgroupkeys;
        }

        /// <summary>
        /// Builds one list per level, in _groupselects order, so that list i matches depth i in
        /// BuildGroupAssetHierarchy.
        /// </summary>
        private void LoadGroupAssetLists(ElviRa.Data.IDataStore store) {
            foreach(SelectBuilder builder in _groupselects) {
                AssetList grouplist = builder.LoadGroupAssets(store);
                _grouplists.Add(grouplist);

                foreach(Asset asset in grouplist) {
                    _groupassets.Add(asset.Oid, asset);
                }
            }
        }

        /// <summary>
        /// Uses its own DataSet so that this group statement's multivalue rows can be related to
        /// its result.
        /// </summary>
        private AssetList LoadGroupAssets(ElviRa.Data.IDataStore store) {
            DataSet ds = new DataSet();
            LoadResultsIntoDataSet(ds);

            AssetList assets = new AssetList();
            foreach(DataRow row in ProjectionStatement.Result.Rows) {
                assets.Add(LoadGroupAsset(row, store));
            }

            return assets;
        }

        private Asset LoadGroupAsset(DataRow row, ElviRa.Data.IDataStore store) {
            Oid ido = (Oid) _idattribute.GetValue(row, store);
            // A row with a null ID still produces an asset, built from the asset type alone.
            Asset asset = ido.IsNull ? new StandardAsset(SelectionMain.AssetType) : new StandardAsset(ido);

            foreach(var siblings in SelectedAttributes) {
                LoadAttribute(asset, siblings, row, store);
            }

            foreach(var siblings in MultivalueAttributes) {
                SelectBuilder multiselect = siblings[asset.AssetType];

                if(multiselect != null) {
                    DataRow[] multirows = row.GetChildRows(multiselect.DataRelation);
                    foreach(var siblings2 in multiselect.SelectedAttributes) {
                        LoadMultivalueAttribute(asset, siblings2, multirows, store);
                    }
                }
            }

            // An empty child list is given so that member assets and subgroups can be added later.
            asset.LoadChildren(new AssetList());

            return asset;
        }

        /// <summary>
        /// An explicit null is loaded before the values, so an attribute with no child rows is
        /// still loaded, as null.
        /// </summary>
        private static void LoadMultivalueAttribute(Asset asset, AssetTypeMap<SelectedAttribute> siblings, IEnumerable<DataRow> childrows, ElviRa.Data.IDataStore store) {
            SelectedAttribute attribute = siblings[asset.AssetType];
            if(attribute != null) {
                asset.LoadAttribute(attribute.AttributeDefinition, null);
                foreach(DataRow childrow in childrows) {
                    asset.LoadAttribute(attribute.AttributeDefinition, attribute.GetValue(childrow, store));
                }
            }
        }

        /// <summary>
        /// Skipped when neither the asset's type nor any of its bases has a selection for this
        /// attribute.
        /// </summary>
        private static void LoadAttribute(Asset asset, AssetTypeMap<SelectedAttribute> siblings, DataRow row, ElviRa.Data.IDataStore store) {
            SelectedAttribute attribute = siblings[asset.AssetType];
            if(attribute != null) {
                asset.LoadAttribute(attribute.AttributeDefinition, attribute.GetValue(row, store));
            }
        }

        /// <summary>
        /// An asset whose leaf group cannot be registered is left out of the grouped result.
        /// </summary>
        private void AssignToLeafGroup(Asset asset, Stack groupkey) {
            EnsureGroupsExist(groupkey);
            if(_groups.TryGetValue(groupkey, out var group)) {
                group.Children.Add(asset);
            }
        }

        private AssetList GroupAssets(AssetList assetlist) {
            if(HasGroups) {
                assetlist = new AssetList();
                BuildGroupAssetHierarchy(assetlist, new Stack());
            }
            return assetlist;
        }

        /// <summary>
        /// keys.Count is the current depth. Groups are visited in loaded order, and only those that
        /// received members are added, because _groups holds only key prefixes of loaded assets.
        /// Recursion stops when the depth reaches the number of group levels.
        /// </summary>
        private void BuildGroupAssetHierarchy(AssetList parentlist, Stack keys) {
            AssetList grouplist = _grouplists[keys.Count];
            foreach(Asset groupasset in grouplist) {
                keys.Push(groupasset.Oid);

                if(_groups.TryGetValue(keys, out var group)) {
                    parentlist.Add(group);

                    if(keys.Count < _groupselects.Count) {
                        BuildGroupAssetHierarchy(group.Children, keys);
                    }
                }

                keys.Pop();
            }
        }
        
        public void ForceDistinct() {
            SelectionStatement.Distinct = true;
        }
        
        /// <summary>
        /// Holds the requested page and, after loading, the top-level count. Start 0 with
        /// int.MaxValue counts as not paged.
        /// </summary>
        class ParentRelationPaging {
            public readonly int Start;
            public readonly int Count;
            public int Total;

            public ParentRelationPaging(int start, int count) {
                Start = start;
                Count = count;
            }

            public bool IsPaged => Start > 0 || Count < int.MaxValue;
        }

        /// <summary>
        /// Reading through the indexer creates an empty entry for an unseen name. Enumeration
        /// yields only the values, through the pattern-based GetEnumerator.
        /// </summary>
        class AttributeDefinitionMap<T> where T : new() {
            private readonly IDictionary<string, T> _data = new Dictionary<string, T>();

            public T this[IAttributeDefinition attribdef] {
                get {
                    if(!_data.TryGetValue(attribdef.Name, out T obj)) {
                        _data.Add(attribdef.Name, obj = new T());
                    }
                    return obj;
                }
            }

            public IEnumerator<T> GetEnumerator() {
                return _data.Values.GetEnumerator();
            }
        }

        /// <summary>
        /// Example: a value is set for base type B. Looking up with a derived type D misses on D,
        /// moves to D.Base, which is B, and finds it. A type with no registered ancestor gets
        /// default(T).
        /// </summary>
        class AssetTypeMap<T> {
            public T this[IAssetType assetType]  {
                get {
                    T value = default(T);
                    for(; assetType != null && !_data.TryGetValue(assetType.Token, out value); assetType = assetType.Base) {}
                    return value;
                }
                set {
                    // The first value written for a token wins; later writes for the same token
                    // are ignored.
                    string key = assetType.Token;
                    if(!_data.ContainsKey(key))
                        _data[key] = value;
                }
            }

            private readonly IDictionary<string, T> _data = new Dictionary<string, T>();
        }

        /// <summary>
        /// Equality is element by element in enumeration order; for a Stack that order runs from
        /// top to bottom. The hash must agree with this for _groups lookups to work.
        /// </summary>
        class CollectionStructuralEqualityComparer : IEqualityComparer<ICollection> {
            public bool Equals(ICollection x, ICollection y) {
                if(ReferenceEquals(x, y)) {
                    return true;
                }
                if(x == null || y == null) {
                    return false;
                }

                if(x.Count != y.Count) {
                    return false;
                }

                return x.Cast<object>().SequenceEqual(y.Cast<object>());
            }

            public int GetHashCode(ICollection collection) {
                return System.HashCode.HashAll(collection);
            }
        }

        /// <summary>
        /// ParentKey is null without a parent relation, and GroupKey is null when there are no
        /// groups.
        /// </summary>
        class AssetInfo {
            public readonly Asset Asset;
            public readonly Oid ParentKey;
            public readonly Stack GroupKey;

            public AssetInfo(Asset asset, Oid parentkey, Stack groupkey) {
                Asset = asset;
                ParentKey = parentkey;
                GroupKey = groupkey;
            }
        }

        /// <summary>
        /// Resolves the builders registered in a Map from a wrapped table; each getter returns null
        /// as soon as one link in the chain is missing.
        /// </summary>
        public class Helper {
            private readonly IDictionary _map;

            public Helper(IDictionary map) {
                _map = map;
            }

            /// <summary>
            /// Returns null when the entry is missing or is not an AssetJoin.
            /// </summary>
            public AssetJoin GetAssetJoin(FromClauseWrapper table) {
                object key = AssetJoin.MakeKey(table.Unwrapped);
                return _map[key] as AssetJoin;
            }

            public SelectBuilder GetSelectBuilder(FromClauseWrapper table) {
                AssetJoin builder = GetAssetJoin(table);
                return builder?.Builder;
            }

            public KeySet GetKeyset(FromClauseWrapper table) {
                SelectBuilder builder = GetSelectBuilder(table);
                return builder?.KeySet;
            }

            public bool IsProjection(FromClauseWrapper table) {
                AssetJoin builder = GetAssetJoin(table);
                return builder != null && builder.IsProjection;
            }
        }
    }

}
