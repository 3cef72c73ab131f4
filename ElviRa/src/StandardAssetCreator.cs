/*
 * Creates a StandardAsset for a given Oid; Singleton offers one shared instance, since the creator
 * holds no state.
 */
namespace ElviRa {
    public class StandardAssetCreator : IAssetCreator {
        public static readonly StandardAssetCreator Singleton = new StandardAssetCreator();

        public Asset CreateNewAsset(Oid oid)
        {
            return new StandardAsset(oid);
        }
    }
}
