/*
 * Factory that wraps each given Oid in a new StandardAsset.
 */
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Gadgets
{
    public class StandardAssetFactory : IFactory<Oid, Asset>
    {
        public Asset CreateFor(Oid oid)
        {
            return new StandardAsset(oid);
        }
    }
}
