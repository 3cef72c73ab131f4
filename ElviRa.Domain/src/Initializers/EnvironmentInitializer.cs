/*
 * Ties a new asset to the Scope it is created from. A null context yields false, and a Scope
 * context sets the Scope attribute. Any other context type returns true and leaves the asset
 * unchanged.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class EnvironmentInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                IAssetType scopeType = meta.GetAssetType("Scope");

                // This check happens after the metamodel lookup, so a missing context still yields
                // false rather than an exception.
                if (context == null || context.IsNull)
                {
                    return false;
                }

                if (context.AssetType.Is(scopeType))
                {
                    IAssetType assetType = asset.AssetType;

                    asset.SetAttributeValue(assetType.GetAttributeDefinition("Scope"), context);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The context oid is appended to the message so the failing context can be
                // identified.
                throw new DataException("Cannot initialize Environment for context " + context, ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
