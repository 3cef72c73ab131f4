/*
 * Fills defaults on a new asset-type asset. When the context is itself an AssetType asset it
 * becomes the Base; the three rights and privilege values start at 0 and IsCustom is true. Context
 * lists are refused with false, and any failure is rethrown as DataException naming the context.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public class AssetTypeInitializer : IAssetInitializer
	{
    public bool InitializeNewAsset(Asset asset, Oid baseassettypeoid, IServices svc, IMetaModel meta)
    {
      try
      {
        IAssetType assetType = meta.GetAssetType("AssetType");

        // A null, null-valued or non-AssetType context only skips Base; the defaults below are
        // still written.
        if (baseassettypeoid != null && !baseassettypeoid.IsNull && baseassettypeoid.AssetType.Is(meta.GetAssetType("AssetType")))
        {
          asset.SetAttributeValue(assetType.GetAttributeDefinition("Base"), baseassettypeoid);
        }

        asset.SetAttributeValue(assetType.GetAttributeDefinition("ViewRights"), 0L);
        asset.SetAttributeValue(assetType.GetAttributeDefinition("UpdateRights"), 0L);
        asset.SetAttributeValue(assetType.GetAttributeDefinition("UpdatePrivileges"), 0L);
        asset.SetAttributeValue(assetType.GetAttributeDefinition("IsCustom"), true);

        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize AssetType for context " + baseassettypeoid, e);
      }
    }

    public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
    {
      return false;
    }
  }
}
