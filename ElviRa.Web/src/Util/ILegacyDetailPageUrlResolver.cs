/*
 * Supports tests an asset type name, and GetUrl builds the detail page URL for an Oid.
 */
using ElviRa.Web;

namespace ElviRa.Web.Util
{
    public interface ILegacyDetailPageUrlResolver
    {
        bool Supports(string assetType);
        string GetUrl(ElviRa.Oid oid);
    }
}
