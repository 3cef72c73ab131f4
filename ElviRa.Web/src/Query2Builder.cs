/*
 * Builds an IQuery2 from the settings under a profile node. Each setting is read by name through
 * Helper.ResolveIndirect, and most pass through the bubble list, which may rewrite the value and
 * store it back in the profile. Lazily cached members turn those tokens into an asset type,
 * relations, filters, ordering, paging and find terms. Query builds the query once, either for an
 * asset type or as a sub or group query of a parent, adds filters, paging, find and a column
 * selection, and builds one nested builder for each child of "SubQueries" with the new query as
 * its parent. Every later full-query call re-applies the context map, dynamic filter, ignored
 * asset types and filter context to the cached query.
 */
namespace ElviRa.Web
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Web;
    using ElviRa.Meta;
    using ElviRa.Profile;
    using ElviRa.Web.Controls;
    using ElviRa.Web.Filters;
    using System.Collections.Specialized;

    public class Query2Builder
    {
        private readonly IProfile _config;
        private readonly IMetaModel _meta;
        private readonly BubbleList _list;
        private readonly IQuery2 _parent;
        private IQuery2 _query;
        private bool? _queryenabled;
        /// <summary>
        /// FullQuery builds filters, paging, find and columns; SortInfo leaves them out, so its
        /// selection holds at most the AssetState attribute.
        /// </summary>
        public enum BuilderReason { FullQuery, SortInfo };
        private const string AssetTypeTokenString = "AssetTypeToken";
        private const string ParentRelationTokenString = "ParentRelationToken";
        private const string RelationTokenString = "RelationToken";
        private const string TreeTokenString = "TreeToken";
        private const string ColumnSelectionTokenString = "ColumnSelectionToken";
        private const string FilterTokenString = "FilterToken";
        private const string Filter2TokenString = "Filter2Token";
        private const string OrderByTokenString = "OrderByToken";
        private const string GroupRelationTokenString = "GroupRelationToken";
        private const string DynamicFilterTokenString = "DynamicFilterToken";
        private const string IgnoreContextTokenString = "IgnoreContextToken";
        private const string FindFieldsTokenString = "FindFieldsToken";
        private const string FindStringTokenString = "FindStringToken";
        private const string PagingTokenString = "PagingToken";
        private const string FindIDFieldsTokenString = "FindIDFieldsToken";
        private const string FindIDStringTokenString = "FindIDStringToken";
        private const string MergeFilterTokenString = "MergeFilterToken";
        private const string QueryEnabledString = "QueryEnabled";
        /// <summary>
        /// Reads a setting with bubble list substitution applied.
        /// </summary>
        private string GetToken(string name)
        {
            return GetToken(name, true);
        }

        /// <summary>
        /// Writes through the same indirect resolution that GetToken uses to read.
        /// </summary>
        private void SetToken(string name, string value)
        {
            Helper.ResolveIndirect(this.Config, name).Value = value;
        }

        private string GetToken(string name, bool applyBubble)
        {
            string token = Helper.ResolveIndirect(this.Config, name).Value;
            
            if (!applyBubble)
            {
                return token;
            }

            return ApplyBubbleListToToken(name, token);
        }

        /// <summary>
        /// Runs the token through the bubble list. When the result differs, it is written to
        /// Config[name] so later reads see the substituted value. An unchanged token is not
        /// written.
        /// </summary>
        private string ApplyBubbleListToToken(string name, string token)
        {
            string tokenCopy = token;
            token = Widget.ApplyBubbleList(this.BubbleList, this.Meta, token);

            if(token != tokenCopy)
            {
                this.Config[name].Value = token;
            }

            return token;
        }

        private string QueryEnabledToken
        {
            get { return GetToken(QueryEnabledString); }
        }
        private string AssetTypeToken
        {
            get { return GetToken(AssetTypeTokenString); }
        }
        private string ParentRelationToken
        {
            get { return GetToken(ParentRelationTokenString); }
        }
        private string RelationToken
        {
            get { return GetToken(RelationTokenString); }
        }
        private string TreeToken
        {
            get { return GetToken(TreeTokenString); }
        }
        private string ColumnSelectionToken
        {
            get { return GetToken(ColumnSelectionTokenString); }
        }
        private string FilterToken
        {
            get { return GetToken(FilterTokenString); }
            set { SetToken(FilterTokenString, value);}
        }
        private string Filter2Token
        {
            get { return GetToken(Filter2TokenString); }
        }
        private string OrderByToken
        {
            get { return GetToken(OrderByTokenString); }
        }
        private string GroupRelationToken
        {
            get { return GetToken(GroupRelationTokenString); }
        }
        private string DynamicFilterToken
        {
            get { return GetToken(DynamicFilterTokenString); }
        }
        private string IgnoreContextToken
        {
            get { return GetToken(IgnoreContextTokenString); }
        }
        private string FindFieldsToken
        {
            get { return GetToken(FindFieldsTokenString); }
        }
        private string FindStringToken
        {
            // The search text is read without bubble list substitution, unlike the other tokens.
            get { return GetToken(FindStringTokenString, false); }
        }
        private string PagingToken
        {
            get { return GetToken(PagingTokenString); }
        }
        private string FindIDFieldsToken
        {
            get { return GetToken(FindIDFieldsTokenString); }
        }
        private string FindIDStringToken
        {
            get { return GetToken(FindIDStringTokenString); }
        }

        private string MergeFilterToken
        {
            get
            { 
                return GetToken(MergeFilterTokenString); 
            }
        }

        /// <summary>
        /// Evaluated once per builder and cached in the nullable field. A missing QueryEnabled
        /// setting means enabled. Otherwise the predicate token decides, and false makes BuildQuery
        /// return null.
        /// </summary>
        private bool QueryEnabled
        {
            get 
            {
                if (_queryenabled.HasValue)
                    return _queryenabled.Value;
                
                if (QueryEnabledToken == null)
                {
                    _queryenabled = true;
                    return true;
                }

                _queryenabled = Predicates.Predicate.EvaluateToken(QueryEnabledToken);
                return _queryenabled.Value;
            }
        }

        IAssetType _AssetType;
        /// <summary>
        /// Only a resolved asset type is cached. When the token is missing the field stays null, so
        /// every access reads the profile again. The relation getters below behave the same way.
        /// </summary>
        private IAssetType AssetType
        {
            get
            {
                if (_AssetType == null)
                {
                    if (AssetTypeToken == null)
                    {
                        _AssetType = null;
                    }
                    else
                    {
                        _AssetType = this.Meta.GetAssetType(AssetTypeToken);
                    }
                }
                return _AssetType;
            }
        }
        IAttributeDefinition _ParentRelation;
        IAttributeDefinition _Relation;
        private IAttributeDefinition Relation
        {
            get
            {
                if (_Relation == null)
                {
                    if (RelationToken == null)
                    {
                        _Relation = null;
                    }
                    else
                    {
                        _Relation = this.Meta.GetAttributeDefinition(RelationToken);
                    }
                }
                return _Relation;
            }
        }

        /// <summary>
        /// Missing means false. Any value that bool.Parse does not accept throws FormatException.
        /// </summary>
        private bool Tree
        {
            get
            {
                return TreeToken != null && bool.Parse(TreeToken);
            }
        }

        private ColumnSelection _columnSelection = null;
        /// <summary>
        /// Built once. With no column selection token it stays an empty selection.
        /// </summary>
        public ColumnSelection ColumnSelection
        {
            get
            {
                if (_columnSelection == null)
                {
                    _columnSelection = new ColumnSelection();
                    if (ColumnSelectionToken != null)
                    {
                        _columnSelection.FromToken(ColumnSelectionToken);
                    }
                }
                return _columnSelection;
            }
        }

        QueryFilter _Filter;
        /// <summary>
        /// If the stored filter token cannot be parsed, the token is cleared in the profile itself
        /// and an empty filter is built. The bad value therefore does not survive to later
        /// requests.
        /// </summary>
        private QueryFilter Filter
        {
            get
            {
                if (_Filter == null)
                {
                    try
                    {
                        _Filter = new QueryFilter(FilterToken, this.Meta);
                    }
                    catch (FormatException)
                    {
                        FilterToken = null;
                        _Filter = new QueryFilter(FilterToken, this.Meta); 
                    }
                }
                return _Filter;
            }
        }

        QueryFilter2 _filter2;
        /// <summary>
        /// A null or empty token yields a default QueryFilter2 rather than a parsed one.
        /// </summary>
        private QueryFilter2 Filter2
        {
            get
            {
                if (_filter2 == null)
                {
                    if (Filter2Token == null || Filter2Token.Length <= 0)
                    {
                        _filter2 = new QueryFilter2();
                    }
                    else 
                    {
                        _filter2 = new QueryFilter2(Filter2Token, Meta);
                    }
                }
                return _filter2; 
            }
        }

        private IAttributeDefinition ParentRelation
        {
            get
            {
                if (_ParentRelation == null)
                {
                    if (ParentRelationToken == null)
                    {
                        _ParentRelation = null;
                    }
                    else
                    {
                        _ParentRelation = this.Meta.GetAttributeDefinition(ParentRelationToken);
                    }
                }
                return _ParentRelation;
            }
        }

        /// <summary>
        /// Derived from the cached ColumnSelection on each access, so changes to that selection
        /// show here.
        /// </summary>
        private AttributeSelection Selection
        {
            get { return this.ColumnSelection.GetAttributeSelection(); }
        }

        ContextMapSelection _ContextMapSelection;
        private ContextMapSelection ContextMapSelection
        {
            get
            {
                if(_ContextMapSelection == null)
                {
                    _ContextMapSelection = Global.DefaultContextMap;
                }
                return _ContextMapSelection; 
            }
        }

        DynamicFilter _DynamicFilter;
        private DynamicFilter DynamicFilter
        {
            get
            {
                if (_DynamicFilter == null)
                {
                    if (DynamicFilterToken == null)
                    {
                        _DynamicFilter = new DynamicFilter();
                    }
                    else
                    {
                        _DynamicFilter = new DynamicFilter(DynamicFilterToken, this.Meta);
                    }
                }
                return _DynamicFilter;
            }
        }

        OrderBy _OrderBy;
        private OrderBy OrderBy
        {
            get
            {
                if (_OrderBy == null)
                {
                    if (OrderByToken == null)
                    {
                        _OrderBy = ElviRa.OrderBy.Empty;
                    }
                    else
                    {
                        _OrderBy = ElviRa.OrderBy.FromToken(OrderByToken, this.Meta);
                    }
                }

                return _OrderBy;
            }
        }

        IAttributeDefinition _GroupRelation;
        private IAttributeDefinition GroupRelation
        {
            get
            {
                if (_GroupRelation == null)
                {
                    if (GroupRelationToken == null)
                    {
                        _GroupRelation = null;
                    }
                    else
                    {
                        _GroupRelation = this.Meta.GetAttributeDefinition(GroupRelationToken);
                    }
                }
                return _GroupRelation;
            }
        }

        AssetTypeSelection _IgnoreContext;
        /// <summary>
        /// Parsed against Global.MetaModel rather than the builder's own meta model. A missing
        /// token means no asset types are ignored.
        /// </summary>
        private AssetTypeSelection IgnoreContext
        {
            get
            {
                if (_IgnoreContext == null)
                {
                    if (IgnoreContextToken == null)
                    {
                        _IgnoreContext = new AssetTypeSelection();
                    }
                    else
                    {
                        _IgnoreContext = new AssetTypeSelection(IgnoreContextToken, Global.MetaModel);
                    }
                }
                return _IgnoreContext;
            }
        }

        /// <summary>
        /// Not cached; each access re-reads both tokens. The search text is trimmed first, so "
        /// abc " searches for "abc". A missing or empty field list or text gives null and no find
        /// is applied.
        /// </summary>
        private QueryFind QueryFind
        {
            get
            {
                string fields = FindFieldsToken;
                string value = FindStringToken;

                if (value != null)
                {
                    value = value.Trim();
                }

                if (fields == null || value == null)
                {
                    return null;
                }

                if (fields.Length > 0 && value.Length > 0)
                {
                    AttributeSelection attributeSelection = new AttributeSelection(fields, Global.MetaModel);
                    return new QueryFind(attributeSelection, value);
                }

                return null;
            }
        }

        /// <summary>
        /// Same rules as QueryFind, but its fields and value become filter includes in
        /// ModifyFullQuery rather than a find.
        /// </summary>
        private QueryFind QueryFindID
        {
            get
            {
                string fields = FindIDFieldsToken;
                string value = FindIDStringToken;

                if (value != null)
                {
                    value = value.Trim();    
                }

                if (fields == null || value == null)
                {
                    return null;
                }
                
                if (fields.Length > 0 && value.Length > 0)
                {
                    AttributeSelection attributeSelection = new AttributeSelection(fields,Global.MetaModel);
                    return new QueryFind(attributeSelection, value);
                }
                
                return null;
            }    
        }

        /// <summary>
        /// A new Paging object on every access. Without a token it uses the default paging.
        /// </summary>
        private Paging Paging
        {
            get
            {
                if(PagingToken != null)
                {
                    return new Paging(PagingToken);
                }
                else
                {
                    return new Paging();
                }
            }

        }    

        /// <summary>
        /// The merge token names other profile settings, separated by commas. Each named value is
        /// read raw, with no bubble list, and empty ones are skipped. For "F1,F2" with F2 empty,
        /// one filter results.
        /// </summary>
        private QueryFilter[] MergeFilter
        {
            get
            {
                ArrayList result = new ArrayList();
                if(MergeFilterToken != null)
                {
                    string[] tokens = MergeFilterToken.Split(',');
                    foreach(string filter in tokens)
                    {
                        string token = this.Config[filter].Value;
                        if(token!=null && token.Length!=0)
                        {
                            QueryFilter queryfilter = new QueryFilter(token, this.Meta);
                            result.Add(queryfilter);
                        }
                    }
                }
                return ((QueryFilter[])result.ToArray(typeof(QueryFilter)));
            }
        }

        /// <summary>
        /// Names come from the MultiApplicators list, plus one name per entry of the comma list in
        /// FilterApplicators, each read from "FilterApplicators/&lt;entry&gt;". Every name is
        /// resolved through Global.FilterMeta.
        /// </summary>
        internal FilterApplicatorCollection FilterApplicators
        {
            get
            {
                StringList applicatorNames = new StringList(Config["MultiApplicators"].Value);

                string multiApps = this.Config["FilterApplicators"].Value;

                if (!string.IsNullOrEmpty(multiApps))
                {
                    foreach (string app in multiApps.Split(','))
                    {
                        applicatorNames.Add(Config["FilterApplicators/" + app].Value);
                    }
                }

                FilterApplicatorCollection applicators = new FilterApplicatorCollection();

                foreach (string token in applicatorNames)
                {
                    applicators.Add(Global.FilterMeta.GetFilterApplicator(token));
                }

                return applicators;
            }
        }

        public IProfile Config { get { return _config; } }
        private IMetaModel Meta { get { return _meta; } }
        private IQuery2 ParentQuery { get { return _parent; } }
        private BubbleList BubbleList { get { return _list; } }

        /// <summary>
        /// Uses the global meta model and an empty bubble list, so tokens are only rewritten when a
        /// list is supplied.
        /// </summary>
        public Query2Builder(IProfile config)
            : this(config, Global.MetaModel, BubbleList.Empty)
        {
        }

        public Query2Builder(IProfile config, IMetaModel meta, BubbleList list)
        {
            _config = config;
            _meta = meta;
            _parent = null;
            _list = list;
        }

        /// <summary>
        /// Used only for sub queries. The parent query supplies the relation source and the
        /// inherited column selection.
        /// </summary>
        private Query2Builder(IProfile config, IMetaModel meta, BubbleList list, IQuery2 parent) : this (config, meta, list)
        {
            _parent = parent;
        }

        public IQuery2 Query()
        {
            return Query(BuilderReason.FullQuery);
        }

        public IQuery2 SortInfoQuery()
        {
            return Query(BuilderReason.SortInfo);
        }

        /// <summary>
        /// The full query is built once and reused. Each FullQuery call re-applies the context steps
        /// to the cached query. A sort info query requested before it is built is not cached.
        /// </summary>
        private IQuery2 Query(BuilderReason reason)
        {
            if (_query == null)
            {
                if (reason == BuilderReason.SortInfo)
                {
                    return BuildQuery(reason);
                }
                _query = BuildQuery(reason);
            }

            // BuildQuery returns null when QueryEnabled is false. Nothing is cached then, so each
            // later call tries to build again.
            if (_query == null)
            {
                return null;
            }

            // These steps run on every full-query call, not just the first, so context, scope and
            // user values are refreshed against the cached query.
            if (reason == BuilderReason.FullQuery)
            {
                ContextMapSelection.ApplyToContext(_query.Context);
                DynamicFilter.Apply(_query);
                ApplyIgnoreContext(_query);
                ApplyFilterContext(_query);
            }

            return _query;
        }

        /// <summary>
        /// Order matters: scope and $Me are set first and the profile's FilterContext token is
        /// merged last, so it can add to or change those entries.
        /// </summary>
        private void ApplyFilterContext(IQuery2 q)
        {
            ApplyScopeFilterContext(q.FilterContext);

            if (Security.LoggedInUser != null)
            {
                q.FilterContext["$Me"] = Security.LoggedInUser;
            }

            string filterContextToken = Config["FilterContext"].Value;
            if (filterContextToken != null)
            {
                q.FilterContext.Merge(filterContextToken);
            }
        }

        private static void ApplyScopeFilterContext(FilterContext filterContext)
        {
           // Never set the $Scope to ScopeContext if this is AWB rendering the Query
           // which needs to not be filtered, unlike all other queries, which do need
           // to be filtered by the Scope.
           string AssetWindow= HttpContext.Current.Request["AssetWindow"];
           if (AssetWindow != null)
              return;
           // Step 2 - if we are not AWB, get the ScopeContext.
           // Set the $Scope in the FilterContext only if the ScopeContext yields a 
           // list of Scopes.
           OidCollection scopeContext = Helper.ResolveContextOidCollection("/Context/ScopeContext");
           if (scopeContext.Count > 0)
           {
              filterContext["$Scope"] = scopeContext.ToArray();
           }
        }

        /// <summary>
        /// Walks the query and each query linked through SubQuery, removing every ignored asset
        /// type from each context.
        /// </summary>
        private void ApplyIgnoreContext(IQuery2 q)
        {
            for (IQuery2 qq = q; qq != null; qq = qq.SubQuery)
            {
                foreach (IAssetType at in IgnoreContext)
                {
                    qq.Context.Remove(at);
                }
            }
        }

        /// <summary>
        /// Returns null when disabled. For SortInfo the starting selection is empty, so only
        /// AssetState can end up selected.
        /// </summary>
        private IQuery2 BuildQuery(BuilderReason reason)
        {
            if(!QueryEnabled)
            {
                return null;
            }

            IQuery2 q = CreateBaseQuery();

            // Compared with the Empty instance by reference, the value the OrderBy getter returns
            // when no token is set.
            if (OrderBy !=  ElviRa.OrderBy.Empty)
            {
                q.OrderBy = OrderBy;
            }

            AttributeSelection selection = new AttributeSelection();
            
            if( reason == BuilderReason.FullQuery)
            {
                selection = ModifyFullQuery(q);
            }
            
            // Each child profile gets its own builder with this query as parent and the same
            // reason, so nested relations are built under q.
            var subQueriesProfile = new EnumeratedProfile(this.Config["SubQueries"]);
            
            foreach (IProfile p in subQueriesProfile)
            {
                Query2Builder sqb = new Query2Builder(p, this.Meta, this.BubbleList, q);
                IQuery2 subQuery = sqb.Query(reason);
            }

            // A selected attribute is kept only when its asset type and the query's asset type are
            // related through Is in either direction. Attributes of unrelated types, for example
            // ones inherited from a parent query's selection, are dropped.
            AttributeSelection actualSelection = new AttributeSelection();
            for(int i = 0; i < selection.Count; i++)
            {
                if(q.AssetType.Is(selection[i].AssetType) 
                    || selection[i].AssetType.Is(q.AssetType))
                {
                    actualSelection.Add(selection[i]);    
                }
            }
            
            // AssetState is always added when the asset type defines it, even when the column
            // selection leaves it out.
            IAttributeDefinition assetStateDefinition = (IAttributeDefinition)((INameResolver)(q.AssetType))["AssetState"];
                        
            if(assetStateDefinition != null && !actualSelection.Contains(assetStateDefinition))
            {
                actualSelection.Add(assetStateDefinition);    
            } 
            
            q.Selection = actualSelection;
            
            return q;
        }

        /// <summary>
        /// Precedence: asset type with parent relation, then asset type alone, then a relation
        /// resolved against the parent query, then a group relation on the parent. Settings that
        /// match none of these throw with the profile path.
        /// </summary>
        private IQuery2 CreateBaseQuery()
        {
            IQuery2 q = null;
            if(this.AssetType != null && this.ParentRelation != null)
            {
                 q = new Query2(AssetType, ParentRelation);
            }
            else if (this.AssetType != null)
            {
                q = new Query2(AssetType);
            }
            else if (this.Relation != null)
            {
                if (this.ParentQuery == null)
                {
                    throw new Exception("Parent Query cannot be null when using a relationship.");
                }

                // With a parent relation the sub query follows both relations. Without one, the
                // Tree flag decides how the relation is expanded.
                q = ParentRelation != null
                    ? ParentQuery.GetSubQuery(this.Relation, this.ParentRelation)
                    : ParentQuery.GetSubQuery(this.Relation, this.Tree);
            }
            else if (this.GroupRelation != null)
            {
                q = this.ParentQuery.GetGroupQuery(this.GroupRelation);
            }

            if (q == null)
            {
                throw new Exception("Could not Build a query from parameters at '" + this.Config.Path + "'");
            }
            return q;
        }

        /// <summary>
        /// Applies filters, find-by-ID includes, paging and find to q. The chosen column selection
        /// is returned so BuildQuery can narrow it to the query's asset type.
        /// </summary>
        private AttributeSelection ModifyFullQuery(IQuery2 q)
        {
            string filterToken = BuildFilterToken(q);
            // An empty token means filter applicators already changed the query, or there is
            // nothing to filter. Either way the query's filter is left as it is.
            if (filterToken != "")
            {
                q.Filter.FromToken(filterToken, this.Meta);
            }
                       
            q.Filter2 = Filter2;
           
            if (this.QueryFindID != null)
            {
                // Every find-ID field is added as an include with the same value.
                foreach (IAttributeDefinition fieldDefinition in this.QueryFindID.Fields)
                {
                    q.Filter.Include(fieldDefinition, this.QueryFindID.Value);
                }
            }
            
            q.Paging = this.Paging;

            if(this.QueryFind != null)
            {
                q.Find = this.QueryFind;
            }

            // Sub queries take their parent's selection; only a top-level query uses its own
            // column selection.
            AttributeSelection selection = ParentQuery != null ? ParentQuery.Selection : Selection;

            q.Selection = selection;
            return selection;
        }

        /// <summary>
        /// Filter applicators, when any are configured, change q directly and replace the
        /// token-based filtering entirely. Otherwise the merge filters are combined and merged into
        /// the cached Filter, whose token is returned.
        /// </summary>
        private string BuildFilterToken(IQuery2 q)
        {
            var applicators = FilterApplicators;

            if (applicators.Any())
            {
                foreach (var applicator in applicators)
                {
                    applicator.ModifyQuery(q);
                }

                //don't return a filter token for old-school filtering
                return string.Empty;
            }

            QueryFilter[] filters = MergeFilter;
            string mergedToken = QueryFilter.Merge(filters).Token;
            if (this.Filter == null)
            {
                return mergedToken;
            }

            if (!string.IsNullOrEmpty(mergedToken))
            {
                // Merging changes the cached Filter object, so the merged terms remain in it after
                // this call.
                this.Filter.Merge(mergedToken, this.Meta);
            }

            return Filter.Token;
        }
    }
}
