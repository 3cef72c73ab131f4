/*
 * Returns a QR-code result for an asset permalink, built from the parsed oid. It requires no
 * authorization and marks responses as publicly cacheable.
 */
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    [TrySkipIisCustomErrors]
    [ValidateInput(false)]
    [RequiredAuthorization(AuthorizationType.NotRequired)]
    [HandleAllExceptions(Order = 0)]
    [CacheFilter(HttpCacheability.Public)]
    [HandleMetaError]
    public class QRCodeController:Controller
    {
        public ActionResult AssetPermalink(string oid)
        {
            return new AssetPermalinkQRCodeResult(Helper.ToOid(oid));
        }
    }
}
