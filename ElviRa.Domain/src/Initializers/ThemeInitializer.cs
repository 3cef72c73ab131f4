/*
 * Prefills a new child theme from the theme it is created under, setting its scope to the parent
 * theme's scope and its parent to that theme. It returns false, leaving the asset unchanged, when
 * the context is missing or not a theme, or when the parent theme has no scope. Failures are
 * rethrown as a DataException naming the context.
 */
using System;
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers {
    public class ThemeInitializer : IAssetInitializer {

        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            try {
                IAssetType theme = meta.GetAssetType("Theme");
                if((context == null) || (context.IsNull) || !context.AssetType.Is(theme)) {
                    return false;
                }
                //When creating child themes, auto-populate the scope and parent fields.
                IAttributeDefinition attrScopeDef = theme.GetAttributeDefinition("Scope");
                IQuery2 lookUpQuery = new Query2(context);
                lookUpQuery.Selection.Add(attrScopeDef);
                Asset contextAsset = svc.Retrieve(lookUpQuery).Assets[0];
                // The scope value is cast directly to Oid, so a value of another type fails here
                // and ends in the DataException.
                Oid contextScopeOid = (Oid) contextAsset.GetAttribute(attrScopeDef).Value;
                Oid contextOid = context;
                if((contextScopeOid == null) || (contextScopeOid.IsNull)) {
                    return false;
                }
                IAttributeDefinition attrParentDef = theme.GetAttributeDefinition("Parent");
                asset.SetAttributeValue(attrScopeDef, contextScopeOid);
                asset.SetAttributeValue(attrParentDef, contextOid);
                return true;
            } catch(Exception e) {
                throw new DataException("Cannot initialize Theme for context " + context, e);
            }
        } // InitializeNewAsset

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
            return false;
        } // InitializeNewAssetFromContextList

    } // ThemeInitializer

} // Initializers
