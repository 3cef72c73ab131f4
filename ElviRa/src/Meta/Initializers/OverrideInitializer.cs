/*
 * Links a new override asset to its asset type when the context is an AssetType asset, and sets
 * nothing else; context lists are not supported and return false.
 */
namespace ElviRa.Meta.Initializers
{
	using System;
	
	using ElviRa;
	using ElviRa.Meta;
	
	public class OverrideInitializer : IAssetInitializer
	{
    public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        IAssetType attrthingy = meta.GetAssetType("Override");

        // Null or other contexts still return true, with Asset left unset.
        if (context != null && !context.IsNull && context.AssetType.Is(meta.GetAssetType("AssetType")))
        {
          asset.SetAttributeValue(attrthingy.GetAttributeDefinition("Asset"), context);
        }

        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize Override for context " + context, e);
      }
    }

    public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
    {
      return false;
    }
  }
}
