/*
 * Reads scope-to-scheme assignments and per-scheme attribute visibility settings from the data
 * store in one batch and keeps them in memory for lookups. LoadData builds two select statements,
 * runs them together, then copies each result row into a VizConfigData. VizConfigData answers
 * IsVisible in two steps: it maps a scope to its scheme, then looks up the pair of scheme and
 * attribute definition. It returns null when either step finds nothing.
 */
using System;
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Visibility {
    public class VizConfigLoader {
        private readonly ILocatorFor<IDataStore> _dataStoreLocator;
        public VizConfigLoader(ILocatorFor<IDataStore> dataStoreLocator) {
            _dataStoreLocator = dataStoreLocator;
        }

        public VizConfigData LoadData() {
            
            
            var scopeSchemeRetriever = new SimpleSelectStatement() {};
            var scopeSchemeTable = scopeSchemeRetriever.From("Scope_Now");
            // Select returns a column handle whose Index finds the same column in the result table
            // once the batch has run.
            var scopeIdColumn = scopeSchemeRetriever.Select(scopeSchemeTable["ID"], "ScopeID");
            var schemeIdColumnScope = (scopeSchemeRetriever.Select(scopeSchemeTable["SchemeID"], "SchemeID"));

            var visibilityRetriever = new SimpleSelectStatement() {};
            var visibilitiesTable = visibilityRetriever.From("AttributeDefinitionVisibility");
            var schemeIdColumnVisibility = visibilityRetriever.Select(visibilitiesTable["SchemeID"], "SchemeID");
            var attributeDefinitionColumn = visibilityRetriever.Select(visibilitiesTable["AttributeDefinition"], "AttributeDefinition");
            var isVisibleColumn = visibilityRetriever.Select(visibilitiesTable["IsVisible"], "IsVisible");
            

            // Both statements run in a single Execute, and their Result tables are read only after
            // it.
            var batch = new Batch() { Statements = { scopeSchemeRetriever, visibilityRetriever } };
            _dataStoreLocator.Resolve().Execute(batch);

            var data = new VizConfigData();

            var scopeSchemeTable2 = scopeSchemeRetriever.Result;
            var scopeIdColumn2 = scopeSchemeTable2.Columns[scopeIdColumn.Index];
            var schemeIdColumn2 = scopeSchemeTable2.Columns[schemeIdColumnScope.Index];
            foreach (System.Data.DataRow row in scopeSchemeTable2.Rows) {
                var scopeID = (int)row[scopeIdColumn2];
                var schemeId = (int)row[schemeIdColumn2];
                data.AddScopeScheme(scopeID, schemeId);
            }

            var visibilityTable = visibilityRetriever.Result;
            var schemeIdColumn3 = visibilityTable.Columns[schemeIdColumnVisibility.Index];
            var attributeDefinitionColumn2 = visibilityTable.Columns[attributeDefinitionColumn.Index];
            var visibleColumn2 = visibilityTable.Columns[isVisibleColumn.Index];
            foreach (System.Data.DataRow row in visibilityTable.Rows) {
                // A null SchemeID stays null, which gives an entry that applies when no scope is
                // passed to IsVisible.
                var schemeId = row.IsNull(schemeIdColumn3) ? (int?) null : (int)row[schemeIdColumn3];
                var attributeDefinition = (string)row[attributeDefinitionColumn2];
                var isVisible = (bool)row[visibleColumn2];
                data.AddAttributeDefinitionIsVisibleInScheme(schemeId, attributeDefinition, isVisible);
            }

            return data;
        }
    }

    public class VizConfigData : IVizConfigChecker {
        /// <summary>
        /// Maps each scope ID to its scheme ID; Dictionary.Add throws if the same scope is added
        /// twice.
        /// </summary>
        private readonly IDictionary<int, int> _scope_scheme = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by Tuple&lt;int?, string&gt;. Tuples compare by value, so a new tuple built in
        /// IsVisible finds the stored entry.
        /// </summary>
        private readonly IDictionary<object, bool> _attributeDefinitionVisibility =new Dictionary<object, bool>();

          
        /// <summary>
        /// Example: with scope 7 mapped to scheme 3 and the pair (3, "X") stored as false,
        /// IsVisible(7, "X") returns false. An unmapped scope or an unknown pair returns null. A
        /// null scopeID looks up (null, token) directly.
        /// </summary>
        public bool? IsVisible(int? scopeID, string attributeDefinitionToken) {
            int? schemeId = null;
            if (scopeID != null) {
                int realSchemeID;
                if (!_scope_scheme.TryGetValue((int)scopeID, out realSchemeID)) {
                    return null;
                }
                schemeId = realSchemeID;
            }
            var schemeIdAndAttrDef = new Tuple<int?, string>(schemeId, attributeDefinitionToken);
            if(!_attributeDefinitionVisibility.TryGetValue(schemeIdAndAttrDef, out bool isVisible)) {
                return null;
            }
            return isVisible;
        }

        public void AddScopeScheme(int scopeId, int schemeId) {
            _scope_scheme.Add(scopeId, schemeId);
          
        }

        public void AddAttributeDefinitionIsVisibleInScheme(int? schemeId, string attributeDefinitionToken, bool isVisible) {
            var schemeIdAndAttrDef = new Tuple<int?, string>(schemeId, attributeDefinitionToken);
            _attributeDefinitionVisibility.Add(schemeIdAndAttrDef, isVisible);
        }
    }
}
