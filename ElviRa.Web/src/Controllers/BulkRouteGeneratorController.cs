/*
 * Maps a batch of object-id tokens to URLs in one request. Each action drops duplicate tokens,
 * builds a dictionary from each token to a path made by the injected URL resolver, and returns it
 * as JSON. Hover paths are filtered: a token gets a resolver path only when the oid builder turns
 * it into a non-null oid whose asset type is visible. Otherwise it maps to an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Model;
using ElviRa.Web.Models;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class BulkRouteGeneratorController : Controller
    {
        private readonly IUrlResolver _resolver;
        private readonly IOidBuilder _oidBuilder;

        public BulkRouteGeneratorController(IUrlResolver resolver, IOidBuilder oidBuilder)
        {
            _resolver = resolver;
            _oidBuilder = oidBuilder;
        }

        public JsonResult DetailPath(IList<string> oidTokens)
        {
            // Distinct is required because ToDictionary throws on a duplicate key; a token sent
            // twice yields one entry keyed by that token.
            var paths = oidTokens
                .Distinct()
                .ToDictionary(oidToken => oidToken, oidToken => _resolver.DetailPath(oidToken));

            return Json(paths);
        }

        public JsonResult ShowPath(IList<string> oidTokens)
        {
            var paths = oidTokens
                .Distinct()
                .ToDictionary(oidToken => oidToken, oidToken => _resolver.GetAssetShowUrl(oidToken));

            return Json(paths);
        }

        public JsonResult HoverPath(IList<string> oidTokens)
        {
            var paths = oidTokens
                .Distinct()
                .ToDictionary(oidToken => oidToken, HoverPathFor);

            return Json(paths);
        }

        /// <summary>
        /// Returns an empty string rather than a hover path when the token builds to the null oid
        /// or to an asset type that is not visible.
        /// </summary>
        private string HoverPathFor(string oidToken)
        {
            var oid = _oidBuilder.TryBuildOidWith(oidToken);

            if (!oid.IsNull && oid.AssetType.IsVisible())
            {
                return _resolver.HoverPath(oidToken);
            }

            return string.Empty;
        }
    }
}
