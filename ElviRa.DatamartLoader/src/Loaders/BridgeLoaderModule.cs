/*
 * Declares an AssemblyScanningModule closed over BridgeLoader, with no members of its own.
 */
using ElviRa.Morpheus.IOC;

namespace ElviRa.Morpheus.Loaders
{
    public class BridgeLoaderModule : AssemblyScanningModule<BridgeLoader>
    {
    }
}
