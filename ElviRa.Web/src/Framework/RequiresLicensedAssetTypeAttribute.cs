/*
 * Authorization filter that answers 404 Not Found if any listed asset type is unlicensed; every
 * type must be licensed for the action to run, and an empty list lets it through.
 */
namespace ElviRa.Web.Framework {
    using System.Linq;
    using System.Web.Mvc;

    public class RequiresLicensedAssetTypeAttribute : FilterAttribute, IAuthorizationFilter {
        private readonly string[] _assetTypes;

        public RequiresLicensedAssetTypeAttribute(params string[] assetTypes) {
            _assetTypes = assetTypes;
        }

        public void OnAuthorization(AuthorizationContext filterContext) {
            if(_assetTypes.Any(assetType => !Helper.ToAssetType(assetType).IsLicensed))
                filterContext.Result = new HttpNotFoundResult();
        }
    }
}
