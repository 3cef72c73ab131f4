namespace ElviRa.Web.Tools
{
    /// <summary>
    /// Permalinks point at the asset detail page ("~/assetdetail.v1"), by oid or, for numbered
    /// assets, by number. The detail page is also where an asset is edited.
    /// </summary>
    public class AssetPermalinkResolver : IAssetPermalinkResolver
    {
        private const string DetailPage = "~/assetdetail.v1";

        public string GetUrl(Oid oid) {
            return DetailUrl("oid", oid.Token).ToString();
        }

        public string GetEditUrl(Oid oid) {
            return GetUrl(oid);
        }

        public static string GetAbsoluteURLForAsset(Oid oid) {
            return DetailUrl("oid", oid.Token).FullUri.AbsoluteUri;
        }

        public static string GetAbsoluteURLForAsset(string number) {
            return DetailUrl("number", number).FullUri.AbsoluteUri;
        }

        private static V1Url DetailUrl(string name, string value) {
            var url = new V1Url(DetailPage);
            url.SetParameter(name, value);
            return url;
        }
    }
}
