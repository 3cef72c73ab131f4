/*
 * Stamps a new asset with the logged-in member as Author and the current UTC time as AuthoredAt,
 * whatever the context. Initialization from a context list always returns false.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class ExpressionInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            asset.SetAttributeValue("Author", svc.LoggedIn);
            asset.SetAttributeValue("AuthoredAt", DateTime.UtcNow);
            return true;
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
