/*
 * No-op initializer: each method returns true and ignores its asset, context, services and meta
 * model arguments.
 */
namespace ElviRa.Meta.Initializers
{
	using ElviRa;
	using ElviRa.Meta;
	
	public class OperationExecutedEventDefinitionInitializer : IAssetInitializer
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
