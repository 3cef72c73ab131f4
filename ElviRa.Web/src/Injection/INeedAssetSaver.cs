/*
 * Setter-only hook through which an IAssetSaver is supplied.
 */
using ElviRa.Web.Settings;

namespace ElviRa.Web.Injection
{
    public interface INeedAssetSaver
    {
        IAssetSaver AssetSaver { set; }
    }
}
