/*
 * Creates light assets for IAssetCreator: each new TComponent gets this manager as its creator and
 * takes the requested Oid.
 */
namespace ElviRa {
    public abstract class LightAssetManager<TComponent,TManager> : IAssetCreator where TComponent : LightAsset<TComponent, TManager>, new() where TManager : LightAssetManager<TComponent, TManager> {
       
        private TComponent CreateAsset(Oid oid) {
            return new TComponent { AssetCreator = (TManager) this , Oid = oid };
        }

        /// <summary>
        /// An explicit interface implementation, so callers reach it only through an IAssetCreator
        /// reference.
        /// </summary>
        Asset IAssetCreator.CreateNewAsset(Oid oid)
        {
            return CreateAsset(oid);
        }
    }
}
