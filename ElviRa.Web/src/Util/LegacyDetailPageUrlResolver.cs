/*
 * Builds detail page URLs for asset types with a configured path, adding the asset's OID token as
 * AssetContext; a missing OID or missing path yields an empty string.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Util
{
    internal class LegacyDetailPageUrlResolver : ILegacyDetailPageUrlResolver
    {
        private readonly AssetPaths _assetPaths;

        public LegacyDetailPageUrlResolver(AssetPaths assetPaths)
        {
            _assetPaths = assetPaths;
        }

        public string GetUrl(Oid oid)
        {
            if ((oid == null) || (oid.IsNull)){
                return "";
            }
            var path = _assetPaths.Paths[oid.AssetType.Token];
            if (string.IsNullOrEmpty(path)) {
                return "";
            }
            
            var lv = new V1Url();
            lv.Parameters.Add(new UrlParameters(path));
            lv.SetParameter("AssetContext", oid.Token);
            return lv.ToString();
        }

        public bool Supports(string assetType)
        {
            // Unlike GetUrl, an empty configured path still counts as supported here; only a
            // missing key returns false.
            return (assetType != null) && (_assetPaths.Paths[assetType] != null);
        }
    }
}
