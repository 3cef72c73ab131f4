/*
 * Authorization filter that answers 404 Not Found, rather than 403, when the named feature is not
 * visible, so a hidden feature looks absent.
 */
using System.Web.Mvc;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Framework
{
    public class EnsureNamedFeatureAuthorizedAttribute : FilterAttribute, IAuthorizationFilter
    {
        private readonly string _featureName;

        public EnsureNamedFeatureAuthorizedAttribute(string featureName)
        {
            _featureName = featureName;
        }

        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (!_featureName.IsFeatureVisible())
                filterContext.Result = new HttpNotFoundResult();
        }
    }
}
