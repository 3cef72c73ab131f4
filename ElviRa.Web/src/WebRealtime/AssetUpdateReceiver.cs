/*
 * Declares one asynchronous callback through which an AssetEvent is pushed to a receiver.
 */
using System.Threading.Tasks;

namespace ElviRa.Web.WebRealtime
{
    public interface AssetUpdateReceiver
    {
        Task ReceiveAssetUpdate(AssetEvent assetEvent);
    }
}
