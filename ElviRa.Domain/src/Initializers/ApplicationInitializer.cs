/*
 * Presets a new asset as public and owned by the logged-in member, and ignores the context. Any
 * failure while setting these attributes is rethrown as a DataException that keeps the original as
 * its inner exception. The context-list entry point always returns false.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class ApplicationInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                asset.SetAttributeValue("IsPublic", true);
                asset.SetAttributeValue("Owner", svc.LoggedIn);
                return true;
            }
            catch (Exception ex)
            {
                throw new DataException("Cannot initialize Application.", ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
