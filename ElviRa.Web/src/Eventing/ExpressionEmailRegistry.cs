/*
 * Registers StructureMap factories that choose, from configuration flags, which template loader
 * and which resource resolver the email code receives.
 */
using StructureMap;
using ElviRa.Utility;

namespace ElviRa.Web.Eventing {
    public class ExpressionEmailRegistry : Registry {
        public ExpressionEmailRegistry() {
            // Each factory runs when StructureMap builds the instance, so the flags are read at
            // that point rather than when the registry is constructed.
            For<IHtmlTemplateResourceLoader>().Use("GetResourceLoader", GetResourceLoader);
            For<IHtmlTemplateResourceResolver>().Use("GetResourceResolver", GetResourceResolver);
        }

        protected IHtmlTemplateResourceLoader GetResourceLoader(IContext ctx) {
            // A missing setting counts as false, so embedded templates and linked resources are
            // the defaults.
            if(!Configuration.GetBool("CustomEmailTemplate", false)) {
                return ctx.GetInstance<HtmlTemplateEmbeddedResourceLoader>();
            }
            return ctx.GetInstance<HtmlTemplateCustomResourceLoader>();
        }
        protected IHtmlTemplateResourceResolver GetResourceResolver(IContext ctx) {
            if(!Configuration.GetBool("InlineEmailResources", false)) {
                return ctx.GetInstance<HtmlTemplateLinkedResourceResolver>();
            }
            return ctx.GetInstance<HtmlTemplateInlineResourceResolver>();
        }
    }
}
