/*
 * Builds a link from an oid token by splitting it at colons into asset type and id, then turns
 * them into an absolute rest-1.v1 Data URL.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public class HalAssetLink
    {
        private string _oid;
        private string _assetTypeName;
        private string _id;

        public HalAssetLink(string oid)
        {
            this._oid = oid;
            // For "Type:5" the path becomes ~/rest-1.v1/Data/Type/5. A token without a colon
            // throws at values[1], and any text after a second colon is dropped.
            string[] values = _oid.Split(':');
            this._assetTypeName = values[0];
            this._id = values[1];
        }

        public string ID { get { return _oid; } }

        public string href
        {
            get
            {
                var url = new V1Url(string.Format("~/rest-1.v1/Data/{0}/{1}",this._assetTypeName,this._id));
                return url.FullUri.AbsoluteUri;
            }
        }

    }
}
