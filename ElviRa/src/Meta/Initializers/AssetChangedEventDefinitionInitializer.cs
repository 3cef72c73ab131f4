/*
 * Initializer that leaves a new asset untouched: both entry points, for a single context or a
 * context list, just return true.
 */
namespace ElviRa.Meta.Initializers
{
	using ElviRa;
	using ElviRa.Meta;
	
	public class AssetChangedEventDefinitionInitializer : IAssetInitializer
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
