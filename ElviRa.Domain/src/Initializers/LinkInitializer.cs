/*
 * Prepares a new link: OnMenu is always set to false, and when the context is a BaseAsset the
 * link's Asset points at it. It returns true even with a null context, and the context-list entry
 * point returns false without doing anything.
 */
using System;

using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers
{
  public class LinkInitializer : IAssetInitializer
  {
    #region IAssetInitializer Members

    public bool InitializeNewAsset(Asset link, Oid context, IServices svc, IMetaModel meta) 
    {
      try
      {
        IAssetType baseAssetType = meta.GetAssetType("BaseAsset");
        IAssetType linkOfBaseAsset = meta.GetAssetType("Link");
        IAttributeDefinition assetAtt = linkOfBaseAsset.GetAttributeDefinition("Asset");
        IAttributeDefinition onMenuAtt = linkOfBaseAsset.GetAttributeDefinition("OnMenu");

        link.SetAttributeValue(onMenuAtt, false);

        if (context != null && !context.IsNull && context.AssetType.Is(baseAssetType))
        {
          link.SetAttributeValue(assetAtt, context);
        }

        return true;
      }
      catch (Exception ex)
      {
        throw new DataException("Cannot initialize Link for context " + context, ex);
      }
    }

    public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
      return false;
    }

    #endregion
  }
}
