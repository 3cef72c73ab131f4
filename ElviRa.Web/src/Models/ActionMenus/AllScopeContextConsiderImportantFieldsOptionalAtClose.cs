/*
 * Tells whether important fields may be treated as optional at close in the current scope context.
 * With the required-at-close toggle off, it returns true without querying. Otherwise it fetches
 * Scheme.IsRequiredAtClose for the Scope whose ID equals ctx.ScopeContext. It returns false if any
 * returned scope has the flag set, and true otherwise, including when no scope comes back.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    public class AllScopeContextConsiderImportantFieldsOptionalAtClose
    {
        public static bool Value(IContextManager ctx, IDataRetriever dataRetriever)
        {
            var featureToggles = Locator.Resolve<FeatureToggles>();
            if (!featureToggles.IsRequiredAtCloseEnabled)
            {
                return true;
            }

            IAssetType scope = Helper.ToAssetType("Scope");
            var q2 = new Query2(scope);
            q2.Select("Scheme.IsRequiredAtClose");
            // $ScopeContext is bound here and referenced by the filter token on the next line, so
            // both must use the same name.
            q2.FilterContext.Add("$ScopeContext", ctx.ScopeContext);
            q2.Filter2.FromToken("ID=$ScopeContext", scope);
            var assetList = dataRetriever.Retrieve(q2).Assets;

            foreach (var scopeAsset in assetList)
            {
                var isRequiredAtClose = (bool)scopeAsset.GetAttributeValue("Scheme.IsRequiredAtClose");

                if (isRequiredAtClose)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
