/*
 * Declares the Backbone dependency. It sets client defaults so Backbone models retrieve through
 * the V1Query URL and persist through the V1Rest URL. Each default is registered once under its
 * own key.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web
{
    public class V1BackboneScriptSiteConfiguration : IScriptSiteConfiguration
    {
        private readonly IUrlResolver _urlResolver;

        public V1BackboneScriptSiteConfiguration(IUrlResolver urlResolver) { _urlResolver = urlResolver; }

        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.Uses("Backbone");
            scriptSite.RegisterOneTimeScript("V1.Backbone.setDefaultRetriever", "V1.Backbone.setDefaultRetriever({url:#})", _urlResolver.V1Query());
            scriptSite.RegisterOneTimeScript("V1.Backbone.setDefaultPersister", "V1.Backbone.setDefaultPersister({url:#})", _urlResolver.V1Rest());
        }
    }
}
