/*
 * Accepts a new asset without changing it. InitializeNewAsset always returns true and the
 * context-list entry point always returns false; the try block holds only the return.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class TopicInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                throw new DataException("Cannot initialize Post.", ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
