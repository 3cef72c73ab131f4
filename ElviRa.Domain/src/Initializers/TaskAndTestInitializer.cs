/*
 * Prefills a new task or test created under a primary workitem or epic: the context becomes its
 * parent, and the context's scope is copied over. It returns false and changes nothing when there
 * is no context or the context is of another type. Any failure is rethrown as a DataException
 * naming the context.
 */
using System;
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers {
    public class TaskAndTestInitializer : IAssetInitializer {

        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            try {
                var primaryWorkitem = meta.GetAssetType("PrimaryWorkitem");
                var epic = meta.GetAssetType("Epic");
                if((context == null) || context.IsNull || (!context.AssetType.Is(primaryWorkitem) && !context.AssetType.Is(epic))) {
                    return false;
                }
                IAttributeDefinition attrParentDef = meta.GetAttributeDefinition("Workitem.Parent");
                IAttributeDefinition attrScopeDef = meta.GetAttributeDefinition("Workitem.Scope");

                IQuery2 lookUpQuery = new Query2(context);
                lookUpQuery.Selection.Add(attrScopeDef);
                // Reads the scope of the context asset from the first asset the query returns.
                Asset contextAsset = svc.Retrieve(lookUpQuery).Assets[0];
                asset.SetAttributeValue(attrParentDef, context);
                asset.SetAttributeValue("Scope", contextAsset.GetAttributeValue(attrScopeDef));
                return true;
            } catch(Exception e) {
                throw new DataException("Cannot initialize Task/Test for context " + context, e);
            }
        } // InitializeNewAsset

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
            return false;
        } // InitializeNewAssetFromContextList

    } // TaskAndTestInitializer

} // Initializers
