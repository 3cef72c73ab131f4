/*
 * Adds one follower to a new asset: the context when it is a Member oid, otherwise the logged-in
 * member. Failures are wrapped in a DataException, and initialization from a context list always
 * returns false.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class CommunityInitializer : IAssetInitializer 
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                IAssetType memberType = meta.GetAssetType ("Member");

                // The null checks run first, so a missing or null-valued context never reaches
                // AssetType and falls through to the logged-in member.
                bool isMember = context != null && !context.IsNull && context.AssetType.Is (memberType);

                if (isMember)
                {
                    asset.AddAttributeValues("Followers", new[] { context });
                    return true;
                }
                
                asset.AddAttributeValues("Followers", new[] { svc.LoggedIn });
                return true;
            }
            catch (Exception ex)
            {
                throw new DataException ("Cannot initialize Community.", ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
