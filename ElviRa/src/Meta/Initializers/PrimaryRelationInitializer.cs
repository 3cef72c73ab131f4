/*
 * Both entry points return true immediately, so a new asset keeps whatever attribute values it
 * already has.
 */
namespace ElviRa.Meta.Initializers
{
	using ElviRa;
	using ElviRa.Meta;
	
	public class PrimaryRelationInitializer : IAssetInitializer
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
