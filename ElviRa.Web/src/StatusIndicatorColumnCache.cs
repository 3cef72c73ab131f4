/*
 * Caches, for each status attribute definition, status assets grouped by scope oid. Load runs one
 * query over the attribute's related status type, limited to the given scopes, excluding deleted
 * assets and ordered by the type's default order. Get returns the list for one scope, or an empty
 * list when that scope has none. Load must run for a definition before Get is called with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Extensions;
using ElviRa.Web.Helpers;

namespace ElviRa.Web {
    public class StatusIndicatorColumnCache :IStatusIndicatorColumnCache {
        private readonly IDictionary<IAttributeDefinition, IDictionary<Oid, AssetList>> _data = new Dictionary<IAttributeDefinition, IDictionary<Oid, AssetList>>();

        public bool IsLoaded(IAttributeDefinition def) {
            // Entries never expire, so a loaded definition stays until Load replaces it.
            return _data.ContainsKey(def);
        }

        public void Load(IAttributeDefinition def, IEnumerable<object> scopes) {
            // The whole entry for def is replaced, so scopes left out of this call are no longer
            // available.
            _data[def] = GetStatusList(def, scopes);
        }

        public AssetList Get(IAttributeDefinition def, Oid scope) {
            // The dictionary indexer throws KeyNotFoundException when def was never loaded.
            return _data[def].Keys.Contains(scope) ? _data[def][scope] : new AssetList();
        }

        private static IDictionary<Oid, AssetList> GetStatusList(IAttributeDefinition def, IEnumerable<object> scopes)
        {
            IAssetType statusType = def.RelatedAssetType;
            IAttributeDefinition schemeScope = statusType.GetAttributeDefinition("SelectedInSchemes.Scopes");
            IQuery2 query = new Query2(statusType);
            query.Selection.Add(schemeScope);
            query.Selection.Add(AssetDisplayNameHelper.GetSelection(statusType));
            // This ordering sets the order of the status boxes and the index used to mark
            // completion.
            query.OrderBy = query.OrderBy.MajorSort(statusType.DefaultOrderByAttribute, Order.Ascending);
            query.Filter.Exclude(statusType.GetAttributeDefinition("AssetState"), AssetState.Deleted);
            query.Filter.Include(schemeScope, scopes.ToList());
            var queryResult = Global.ServicesFrontEnd.Retrieve(query).Assets;

            var retVal = new Dictionary<Oid, AssetList>();
            foreach (var asset in queryResult) {
                // A status listed under several scopes is appended to the list of every scope it
                // carries, keeping query order within each list.
                var childrenIds = new OidCollection(asset.GetAttributeValues(schemeScope));
                foreach (var childrenId in childrenIds) {
                    retVal.GetValueOrCreate(childrenId).Add(asset);
                }
            }
            return retVal;
        }
    }
}
