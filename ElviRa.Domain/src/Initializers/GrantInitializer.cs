/*
 * Sets the Owner of a new grant: the context when it is a Member oid, otherwise the logged-in
 * member. Errors from the metamodel or the attribute write are rethrown as a DataException
 * wrapping the cause. The context-list entry point always returns false.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class GrantInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                IAssetType memberType = meta.GetAssetType ("Member");

                bool isMember = context != null && !context.IsNull && context.AssetType.Is (memberType);

                if (isMember)
                {
                    asset.SetAttributeValue("Owner", context );
                    return true;
                }

                asset.SetAttributeValue("Owner", svc.LoggedIn );
                return true;
            }
            catch (Exception ex)
            {
                throw new DataException ("Cannot initialize Grant.", ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
