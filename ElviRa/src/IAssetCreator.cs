/*
 * Contract for building a new Asset instance for a given Oid.
 */
namespace ElviRa {
    public interface IAssetCreator {
        Asset CreateNewAsset(Oid oid);
    }
}
