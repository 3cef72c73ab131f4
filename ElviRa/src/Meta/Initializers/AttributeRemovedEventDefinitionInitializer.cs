/*
 * Returns true from both entry points without touching the asset, the context, the services or the
 * meta model.
 */
namespace ElviRa.Meta.Initializers
{
	using ElviRa;
	using ElviRa.Meta;

	public class AttributeRemovedEventDefinitionInitializer : IAssetInitializer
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
