/*
 * No-op initializer: the single-context and context-list entry points each return true and set no
 * attribute on the new asset.
 */
namespace ElviRa.Meta.Initializers
{
	using ElviRa;
	using ElviRa.Meta;
	
	public class AttributeChangedEventDefinitionInitializer : IAssetInitializer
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
