using System.Net;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// URL handler "~/assetdetail.v1?oid={token}" or "~/assetdetail.v1?number={number}": the
    /// permalink of an asset (AssetPermalinkResolver). It redirects to the asset's detail page; a
    /// number is looked up among the types that are mentioned by number. A visitor who is not
    /// logged in is sent to the login page, which returns here.
    /// </summary>
    public class AssetDetailHandler : BaseHandler {
        public override string ContentType => null;

        protected override void DemandAuthentication() {
            Response.Redirect(AccountController.GetLoginUrl(), true);
        }

        protected override void InternalProcessRequest() {
            var oid = RequestedOid();
            var url = oid == null ? null : Locator.Resolve<IUrlResolver>().DetailPath(oid);
            if (string.IsNullOrEmpty(url)) {
                throw new ClientHttpException(HttpStatusCode.NotFound);
            }
            // A detail page opened from a pop-up's "save and view" refreshes that pop-up's opener.
            var refreshOpener = Request.QueryString["RefreshOpener"];
            if (refreshOpener != null) {
                url = V1Url.AddQueryParameter(url, "RefreshOpener", refreshOpener);
            }
            Response.Redirect(url, false);
        }

        private Oid RequestedOid() {
            Oid oid;
            var token = Request.QueryString["oid"];
            if (token != null) {
                return Oid.TryFromToken(token, MetaModel, out oid) ? oid : null;
            }
            var number = Request.QueryString["number"];
            if (string.IsNullOrWhiteSpace(number)) {
                return null;
            }
            // The first type holding an asset with that number wins.
            foreach (var typeName in SearchService.MentionableByNumberAssetTypes) {
                var assetType = MetaModel.GetAssetType(typeName);
                var query = new Query2(assetType);
                query.Filter2.AddOperatorTerm(OpType.Equal, true, assetType.GetAttributeDefinition("Number"), number.Trim());
                query.Paging = new Paging(0, 1);
                var assets = Services.Retrieve(query).Assets;
                if (assets.Count > 0) {
                    return assets[0].Oid.Momentless;
                }
            }
            return null;
        }
    }
}
