/*
 * Holds route paths for expression links in one shared instance. The properties stay null until
 * Load runs, which resolves three MVC routes through a located URL resolver and two
 * application-relative paths.
 */
using System.Web;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Eventing {
    public class ExpressionMvcRouteResolver : IExpressionMvcRouteResolver {
        /// <summary>
        /// The only instance, reached through Instance; the private constructor keeps other code
        /// from creating more.
        /// </summary>
        public static readonly ExpressionMvcRouteResolver Instance = new ExpressionMvcRouteResolver();

        private ExpressionMvcRouteResolver() {}

        public string ExpressionBaseUrl { get; private set; }
        public string ExpressionReplyUrl { get; private set; }
        public string ExpressionUnsubscribeUrl { get; private set; }
        public string AssetPermalinkBaseUrl { get; private set; }
        public string ExpressionImageBaseUrl { get; private set; }

        /// <summary>
        /// Must run before any link is built from these properties; calling it again resolves the
        /// routes anew and overwrites them.
        /// </summary>
        public void Load() {
            var resolver = Locator.Resolve<IUrlResolverWithoutRequest>();
            ExpressionBaseUrl = resolver.MvcRouteUrl("conversations-action", new { controller = "expression", action = "show" });
            ExpressionReplyUrl = resolver.MvcRouteUrl("conversations-action", new { controller = "expression", action = "reply" });
            ExpressionUnsubscribeUrl = resolver.MvcRouteUrl("conversations-action", new { controller = "expression", action = "unsubscribe" });
            AssetPermalinkBaseUrl = VirtualPathUtility.ToAbsolute("~/assetdetail.v1");
            ExpressionImageBaseUrl = VirtualPathUtility.ToAbsolute("~/expressionimage.img");
        }
    }
}
