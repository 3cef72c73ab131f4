/*
 * Exposes the important-enforcement service as JSON endpoints. Each action passes its arguments
 * straight to the matching service method and wraps the result in a JsonNetResult, with no
 * checking or transformation in between.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.ImportantFields;

namespace ElviRa.Web.Controllers
{
    public class ImportantEnforcementController : IceNineController
    {
        private readonly IImportantEnforcementService _importantEnforcementService;

        public ImportantEnforcementController(IImportantEnforcementService importantEnforcementService)
        {
            _importantEnforcementService = importantEnforcementService;
        }

        /// <summary>
        /// The scheme, asset type key and child-item flag all go to the service unchanged; the
        /// service decides whether the items are resolved.
        /// </summary>
        public JsonNetResult IsResolvedByOidToken(Scheme scheme, string assetTypeKey, bool queryChildItems)
        {
            return new JsonNetResult(_importantEnforcementService.IsResolvedByOidToken(scheme, assetTypeKey, queryChildItems));
        }

        /// <summary>
        /// Groups the given oid tokens by scheme for one asset type, and returns whatever grouping
        /// the service builds.
        /// </summary>
        public JsonNetResult GroupAssetsByScheme(IEnumerable<string> oidTokens, string assetTypeKey)
        {
            return new JsonNetResult(_importantEnforcementService.GroupAssetsByScheme(oidTokens, assetTypeKey));
        }
    }
}
