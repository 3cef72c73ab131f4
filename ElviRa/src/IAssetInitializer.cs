/*
 * Contract for initializing a new Asset from a single context Oid or from a list of context Oids.
 */
namespace ElviRa {
    public interface IAssetInitializer {
        bool InitializeNewAsset(Asset asset, Oid context, IServices svc, ElviRa.Meta.IMetaModel meta);
        bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, ElviRa.Meta.IMetaModel meta);
    }
}
