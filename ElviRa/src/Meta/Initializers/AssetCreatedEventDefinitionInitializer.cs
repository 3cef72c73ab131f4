/*
 * Does no initialization: both entry points, whether given one context or a list of contexts,
 * return true and leave the asset unchanged.
 */
namespace ElviRa.Meta.Initializers
{
	using ElviRa;
	using ElviRa.Meta;
	
	public class AssetCreatedEventDefinitionInitializer : IAssetInitializer
	{
    public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      return true;
    }

    public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
    {
      return true;
    }
  }
}
