/*
 * Fills a new operation asset from an AssetType context. It links the operation to that type,
 * queries the service for the type's Name and copies it into AssetTypeName, and sets execute
 * rights and privileges to 0. Any other context leaves the asset as it is, and context lists
 * return false.
 */
namespace ElviRa.Meta.Initializers
{
	using System;
	
	public class OperationInitializer : IAssetInitializer
	{
    public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        IAssetType assetType = meta.GetAssetType("Operation");

        if (context != null && !context.IsNull && context.AssetType.Is(meta.GetAssetType("AssetType")))
        {
          asset.SetAttributeValue(assetType.GetAttributeDefinition("Asset"), context);
          // The type name is the Name of the AssetType asset the context points at.
          var query = new Query2(context);
          query.Select("Name");
          asset.SetAttributeValue(assetType.GetAttributeDefinition("AssetTypeName"), svc.Retrieve(query).Assets[0].GetAttributeValue("Name"));
          // Rights and privileges are written only in this branch; for other contexts they keep
          // whatever values the asset already had.
          asset.SetAttributeValue(assetType.GetAttributeDefinition("ExecuteRights"), 0L);
          asset.SetAttributeValue(assetType.GetAttributeDefinition("ExecutePrivileges"), 0L);
        }

        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize Operation for context " + context, e);
      }
    }

    public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
    {
      return false;
    }
  }
}
