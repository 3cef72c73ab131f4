/*
 * Describes an ExpressionImage blob download by ID, passing the deleted flag and meta model to the
 * base and selecting ContentType and Content.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Util
{
    public class DownloadExpressionImageInfo : DownloadBlobInfo
    {
        public DownloadExpressionImageInfo(int id, bool considerDeleted, IMetaModel meta) : base("ExpressionImage", id, considerDeleted, meta)
        {
        }

        protected override string Selection
        {
            get
            {
                return "ContentType,Content";
            }
        }
    }
}
