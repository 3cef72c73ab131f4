/*
 * Links a new change set to the primary workitem it is created from: when the context oid is of
 * the PrimaryWorkitem type, that oid is added to ChangeSet.PrimaryWorkitems and true is returned,
 * while any other or missing context leaves the asset untouched and returns false.
 */
using System;
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers
{
    public class ChangeSetInitializer : IAssetInitializer
    {
        #region IAssetInitializer Members

        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            try {
                if (context == null || context.IsNull) {
                    return false;
                }

                IAssetType primaryWorkitemType = meta.GetAssetType("PrimaryWorkitem");

                if (context.AssetType.Is(primaryWorkitemType)) {
                    IAttributeDefinition workitemAtt = meta.GetAttributeDefinition("ChangeSet.PrimaryWorkitems");
                    asset.AddAttributeValue(workitemAtt, context);
                    return true;
                }

                return false;
            } catch (Exception ex) {
                // Any failure in the lookups or the add comes back to the caller as a
                // DataException that names the context.
                throw new DataException("Cannot initialize ChangeSet for context " + context, ex);
            }
        }

        public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
            return false;
        }

        #endregion
    }
}
