/*
 * Configures the client time script once per site. It passes the URL of the Resolve action on
 * BulkTimeResolver.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web
{
    public class V1TimeScriptSiteConfiguration : IScriptSiteConfiguration
    {
        private readonly IUrlResolver _urlResolver;

        public V1TimeScriptSiteConfiguration(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }

        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.RegisterOneTimeScript("V1.Time.Configure", "V1.Time.Configure(#);", _urlResolver.MvcAction("Resolve", "BulkTimeResolver"));
        }
    }
}
