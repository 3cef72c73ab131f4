using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Web;
using ElviRa.Domain;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    /// <summary>
    /// Front-end query entry point that routes retrievals through a cache scoped to the current
    /// HTTP request.
    /// </summary>
    public class ServicesFrontEnd : IDataRetriever, IRetrieveData, IFetchAttributeBag {
        private static QueryCache QueryCache {
            get {
                // The cache lives in HttpContext.Items, so it exists once per request and is
                // discarded with it; this needs a current HttpContext.
                QueryCache qc = (QueryCache)HttpContext.Current.Items["QueryCache"];
                if (qc == null) {
                    qc = new QueryCache();
                    // Add rather than indexer assignment is fine here because the key was just
                    // found missing.
                    HttpContext.Current.Items.Add("QueryCache", qc);
                }
                return qc;
            }
        }
        
        /// <summary>
        /// This is the actual desired entry point for the query cache from the front end.
        /// We allow working with the Web.Util "Services.Retrieve" when we don't need
		/// the benefits of the query cache.
        /// </summary>
        public QueryResult Retrieve(IQuery2 q, RetrieveOptions options) {
            return Retrieve(q, options, StandardAssetCreator.Singleton);
        }

        /// <summary>
        /// Option steps run in order: flattening first, so display-by attributes are attached to
        /// the already flattened selection, then the deleted flag. Each step mutates the caller's
        /// query.
        /// </summary>
        public QueryResult Retrieve(IQuery2 q, RetrieveOptions options, IAssetCreator assetCreator) {
            if ((options & RetrieveOptions.FlattenDefinitions) == RetrieveOptions.FlattenDefinitions) {
                FlattenQuerySelection(q);
            }
            if ((options & RetrieveOptions.RetrieveDisplayBys) == RetrieveOptions.RetrieveDisplayBys) {
                AttachDisplayBys(q);
            }
            if ((options & RetrieveOptions.RetrieveDeleted) == RetrieveOptions.RetrieveDeleted) {
                RetrieveDeleted(q);
            }
            
            // Query.Cache ignores the assetCreator, so if we do not need
            // to ensure the AssetCreator, just go direct to services, and 
            // we can take advantage of V1 Client "partial query" optimizations.
            if ((options & RetrieveOptions.IgnoreQueryCache) == RetrieveOptions.IgnoreQueryCache) {
                return Global.Services.Retrieve(q, assetCreator);
            }

            // Default path, where a matching earlier query in this request is served from the
            // cache instead of the service.
            return QueryCache.Retrieve(q, assetCreator);
        }
        /// <summary>
        /// GetOnlyAsset expects the query to yield exactly one asset for this oid.
        /// </summary>
        public Asset Retrieve(Oid o, AttributeSelection sel, RetrieveOptions options) {
            IQuery2 q = new Query2(o);
            q.Selection = sel;
            QueryResult qr = Retrieve(q, options);
            return qr.GetOnlyAsset();
        }

        public AssetList Retrieve(IAssetType assettype, IEnumerable oids, AttributeSelection sel, RetrieveOptions options) {
            IQuery2 q = new Query2(assettype);
            q.Selection = sel;
            // Restricts the query to the given ids; an empty oids sequence is passed straight to
            // the filter.
            q.Filter.Include(assettype.IDAttribute, oids);
            return Retrieve(q, options).Assets;
        }

        /// <summary>
        /// Produces a depth-first, parent-before-children list. Each merge copies the result and
        /// skips assets already present, so an asset reached twice appears once, at its first
        /// position.
        /// </summary>
        public AssetList FlattenAssetTree(AssetList list) {
            AssetList result = new AssetList();
            foreach (Asset asset in list) {
                result.Add(asset);
                if (asset.Children != null) {
                    AssetList children = FlattenAssetTree(asset.Children);
                    result = MergeAssetList(result, children);
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps every item of left, including duplicates within it, and appends only those items
        /// of right not already in the result. Containment is a linear search, so cost grows
        /// quadratically with list size.
        /// </summary>
        public AssetList MergeAssetList(AssetList left, AssetList right) {
            AssetList result = new AssetList();
            foreach (Asset asset in left) {
                result.Add(asset);
            }
            foreach (Asset asset in right) {
                if (!result.Contains(asset)) {
                    result.Add(asset);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Executes a query using the query cache.
        /// Deprecated. Use ServicesFrontEnd.Retrieve instead
        /// </summary>
        public QueryResult Retrieve(IQuery2 q) {
            return Retrieve(q, StandardAssetCreator.Singleton);
        }

        public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) {
            // IgnoreAssetCache has no step in Retrieve above, so this call behaves as
            // FlattenDefinitions alone and still uses the query cache.
            RetrieveOptions options = RetrieveOptions.FlattenDefinitions | RetrieveOptions.IgnoreAssetCache;
            return Retrieve(query, options, assetCreator);
        }

        /// <summary>
        /// Retrieve a single asset from it's ID and based on the specified
        /// options about flatting definitions and also whether the asset
        /// is accessible through the "deleted" facility or not.
        /// This should be the MOST COMMON method to retrieve a single
        /// asset.
        /// </summary>
        public Asset Retrieve(Oid oid, AttributeSelection sel) {
            // RetrieveDeleted sets ConsiderDeleted, so deleted assets can still be fetched by id
            // through this overload.
            return Retrieve(oid, sel, RetrieveOptions.FlattenDefinitions | RetrieveOptions.RetrieveDeleted);
        }
        public Asset Retrieve(Oid o, params IAttributeDefinition[] defs) {
            return Retrieve(o, new AttributeSelection(defs));
        }

        /// <summary>
        /// Get a new asset with "blank" values, good to create new assets.
        /// </summary>
        /// <param name="context">the context (for member "owners")</param>

        public Asset GetNewAsset(IAssetType assetType, Oid context) {
            return Global.Services.GetNewAsset(assetType, context);
        }

        public Asset Retrieve(Oid o, IAttributeDefinition def) {
            return Retrieve(o, new AttributeSelection() { def });
        }
        public object RetrieveValue(Oid oid, IAttributeDefinition def) {
            // Throws if the asset is absent, since GetOnlyAsset or GetAttribute results are
            // dereferenced directly.
            return Retrieve(oid, def).GetAttribute(def).Value;
        }
        /// <summary>
        /// Attaches DisplayBys to all appropriate query attributes.
        /// This method is added to query processing according to the RetrieveOptions value.
        /// </summary>
        /// <param name="q">Query to process</param>
        private static void AttachDisplayBys(IQuery2 q) {
            // A fresh selection is built so originals keep their order and the added display
            // fields follow each relation.
            AttributeSelection selection = new AttributeSelection();
            foreach (IAttributeDefinition def in q.Selection) {
                selection.Add(def);
                // We must never automatically add displaybys to multivalue attribute definitions, because
                // that would lead to almost nothing but query cache misses (we would constantly be adding
                // things to the select, which would cause a miss).
                if (def.AttributeType == AttributeType.Relation && !def.IsMultivalue) {
                    IAssetType assetType = def.AssetType;
                    // Related fields are addressed by dotted path, for example a relation named
                    // Owner gives Owner.Name and Owner.AssetState.
                    string prefix = def.Name + ".";
                    IAssetType relType = def.RelatedAssetType;
                    IAttributeDefinition relDisplayBy = def.DisplayByAttribute;
                    if (relDisplayBy != null) {
                        selection.Add(relDisplayBy);
                    }
                    else {
                        // Without an explicit display-by, both the name and short name of the
                        // related type are fetched when they exist.
                        if (relType.NameAttribute != null) {
                            selection.Add(assetType.GetAttributeDefinition(prefix + relType.NameAttribute.Name));
                        }
                        if (relType.ShortNameAttribute != null) {
                            selection.Add(assetType.GetAttributeDefinition(prefix + relType.ShortNameAttribute.Name));
                        }
                    }

                    // Always attach the AssetState FOR THE RELATION directly.  NOTE: this duplicates stuff from AttributeCheck.Footer.ascx

                    IAttributeDefinition relState = relType["AssetState"] as IAttributeDefinition;
                    if (relState != null)
                        selection.Add(assetType.GetAttributeDefinition(prefix + "AssetState"));

                    IAttributeDefinition isInactive = relType["IsInactive"] as IAttributeDefinition;
                    if (isInactive != null)
                        selection.Add(assetType.GetAttributeDefinition(prefix + "IsInactive"));

                    IAttributeDefinition inactive = relType["Inactive"] as IAttributeDefinition;
                    if (inactive != null)
                        selection.Add(assetType.GetAttributeDefinition(prefix + "Inactive"));

                    IAttributeDefinition isDeleted = relType["IsDeleted"] as IAttributeDefinition;
                    if (isDeleted != null)
                        selection.Add(assetType.GetAttributeDefinition(prefix + "IsDeleted"));
                }
            }
            q.Selection = selection;

            // Subqueries get the same treatment recursively, one level at a time.
            if (q.SubQuery != null) {
                AttachDisplayBys(q.SubQuery);
            }
        }

        
        /// <summary>
        /// Flattens the selection.  Converts relation attributes with composite predicate attached
        /// to multiple attribute definitions without have the predicate.
        /// This method is added to query processing according to the RetrieveOptions value.
        /// </summary>
        /// <param name="q">Query whose selection is converted to relation attributes contained in a single attribute definition
        /// and without composite predicate attached.</param>
        private static void FlattenQuerySelection(IQuery2 q) {
            // Steamroller needs the query's asset type to resolve the selection paths.
            q.Selection = Steamroller.FlattenSelection(q.AssetType, q.Selection);

            if (q.SubQuery != null) {
                FlattenQuerySelection(q.SubQuery);
            }      
        }
        private static void RetrieveDeleted(IQuery2 q) {
            q.ConsiderDeleted = true;
        }

        /// <summary>
        /// "Count"ical query counts
        /// </summary>
        public int CachedQueryCount {
            get {
                return QueryCache.Count;
            }
        }

        //~~ #region Debugging code.       
        [Conditional("DEBUG")]
        public static void WriteQueryToDebug(IQuery2 q) {
            string underline = new string('=', 60);
            StringBuilder sb = new StringBuilder(2048);
            sb.AppendLine(underline);
             
            WriteQuery2("FRESHLY EXECUTED QUERY", q, 0, sb);
            sb.AppendLine(underline);
             
            WriteStackTrace(sb);
            sb.AppendLine(underline);
            Debug.Write(sb);
             
            WriteMessage("QUERY", sb.ToString());
        }

        [Conditional("DEBUG")]
        private static void WriteQuery2(string category, IQuery2 q, int level, StringBuilder sb) {
            string prefix = new string(' ', level * 3);
            if (category != null) {
                prefix = category + ":" + prefix;
            }
            sb.Append(prefix).Append("Query Level: " + level).Append("\n");
            sb.Append(prefix).Append("AssetType: " + q.AssetType.Token).Append("\n");
            // DB.Null in MomentSlice means the current moment and null means all moments; the two
            // are checked in that order.
            if (q.MomentSlice == ElviRa.DB.Null) {
                sb.Append(prefix).Append("MomentSlice: Now").Append("\n");
            }
            else if (q.MomentSlice == null) {
                sb.Append(prefix).Append("MomentSlice: All").Append("\n");
            }
            else {
                sb.Append(prefix).Append("MomentSlice: " + q.MomentSlice).Append("\n");
            }
            
            sb.Append(prefix).Append("Context: " + q.Context.Token).Append("\n");
            sb.Append(prefix).Append("Context Map: " + q.Context.Map.Token).Append("\n");
            sb.Append(prefix).Append("Filter: " + q.Filter.Token).Append("\n");
            sb.Append(prefix).Append("Filter2: " + q.Filter2.Token).Append("\n");
            sb.Append(prefix).Append("Filter Context: " + q.FilterContext.Token).Append("\n");
            if (q.Find != null) {
                sb.Append(prefix).Append("Find: " + q.Find.Value + " in " + q.Find.Fields.Token).Append("\n");
            }
            else {
                sb.Append(prefix).Append("Find: None").Append("\n");
            }
            sb.Append(prefix).Append("Group By: " + q.GroupBy.Token).Append("\n");
            sb.Append(prefix).Append("Recursive: " + q.Recursive).Append("\n");
            sb.Append(prefix).Append("Order By: " + q.OrderBy.Token).Append("\n");
            sb.Append(prefix).Append("Paging: " + q.Paging.Token).Append("\n");
            sb.Append(prefix).Append("Need Total: " + q.NeedTotal).Append("\n");
            if (q.RootOid == null) {
                sb.Append(prefix).Append("Root Oid: None").Append("\n");
            } else {
                sb.Append(prefix).Append("Root Oid: " + q.RootOid.Token).Append("\n");
            }

            if (q.RootRelation == null) {
                sb.Append(prefix).Append("Root Relation: None").Append("\n");
            }
            else {
                sb.Append(prefix).Append("Root Relation: " + q.RootRelation.Token).Append("\n");
            }

            if (q.ParentRelation == null) {
                sb.Append(prefix).Append("Parent Relation: None").Append("\n");
            }
            else {
                sb.Append(prefix).Append("Parent Relation: " + q.ParentRelation.Token).Append("\n");
            }

            if (q.ParentOid == null || q.ParentOid.IsNull) {
                sb.Append(prefix).Append("Parent Oid: None").Append("\n");
            }
            else {
                sb.Append(prefix).Append("Parent Oid: " + q.ParentOid.Token).Append("\n");
            }
            
            sb.Append(prefix).Append("Selection: " + q.Selection.Token).Append("\n");
            sb.Append(prefix).Append("Consider Deleted: " + q.ConsiderDeleted).Append("\n");
            if (q.SubQuery != null) {
                WriteQuery2(category, q.SubQuery, level+1, sb);
            }
        }

        [Conditional("DEBUG")]
        private static void WriteStackTrace(StringBuilder sb) {
            sb.AppendLine("Stack Trace:");
            // Skips three frames so the trace starts at the caller of WriteQueryToDebug rather
            // than the debug helpers.
            sb.Append(new StackTrace(3, true));
        }

        [Conditional("DEBUG")]
        private static void WriteMessage(string prefix, string msg) {
        }
        //~~ #endregion Debugging code.       
        

        /// <summary>
        /// Flags used to control certain aspects of query retrieving.
        /// It's a good idea to be pretty specific about which flags to
        /// pass. When in doubt, however, use RetrieveOptions.None.
        /// </summary>
        [Flags]
        public enum RetrieveOptions {
            FlattenDefinitions = 1,
            RetrieveDisplayBys = 2,
            IgnoreQueryCache = 4, // try not to make it win
            IgnoreAssetCache = 8, // at all cost
            RetrieveDeleted = 16
        }

        public delegate void RecurseDelegate(Asset node, Asset parent, int level, params object[] args);
        [Flags]
        public enum RecurseOptions {
            ChildrenFirst = 1
        }
        /// <summary>
        /// Parent is passed unchanged to every level here, so the delegate's parent argument stays
        /// the one given at the top, unlike RecurseAsset which passes the real parent.
        /// ChildrenFirst visits a node's descendants before the node.
        /// </summary>
        private static void RecurseAssetList(AssetList list, Asset parent, int level, RecurseDelegate func, RecurseOptions options, params object[] args) {
            if (list == null || list.Count == 0) {
                return;
            }
            foreach (Asset asset in list) {
                if ((options & RecurseOptions.ChildrenFirst) == RecurseOptions.ChildrenFirst) {
                    RecurseAssetList(asset.Children, parent, level + 1, func, options, args);
                    func(asset, parent, level, args);
                } else {
                    func(asset, parent, level, args);
                    RecurseAssetList(asset.Children, parent, level + 1, func, options, args);
                }
            }
        }
        public void RecurseAssetList(AssetList list, RecurseDelegate func, params object[] args) {
            RecurseAssetList(list, null, 0, func, default(RecurseOptions), args);
        }
        /// <summary>
        /// With ChildrenFirst, an asset whose Children is null is never passed to func; in the
        /// default order it is.
        /// </summary>
        private static void RecurseAsset(Asset asset, Asset parent, int level, RecurseDelegate func, RecurseOptions options, params object[] args) {
            if (asset == null) {
                return;
            }
            if ((options & RecurseOptions.ChildrenFirst) == RecurseOptions.ChildrenFirst) {
                if (asset.Children == null) {
                    return;
                }
                foreach (Asset child in asset.Children) {
                    RecurseAsset(child, asset, level + 1, func, options, args);
                }
                func(asset, parent, level, args);
            } else {
                func(asset, parent, level, args);
                if (asset.Children == null) {
                    return;
                }
                foreach (Asset child in asset.Children) {
                    RecurseAsset(child, asset, level + 1, func, options, args);
                }
            }
        }
        public void RecurseAsset(Asset asset, RecurseDelegate func, params object[] args) {
            RecurseAsset(asset, null, 0, func, default(RecurseOptions), args);
        }
        public System.Data.DataTable RetrieveCubeQueryDataTable(string Title, IQuery2 q, ElviRa.Services svc) {
            return QueryCache.RetrieveCubeQueryDataTable(Title, q, svc);
        }

        /// <summary>
        /// Explicit implementation that exposes the single-asset retrieve as an attribute bag.
        /// </summary>
        IGetAttributeBag IFetchAttributeBag.Retrieve(Oid oid, params IAttributeDefinition[] defs) {
            return this.Retrieve(oid, defs);
        }
    }
}
