/*
 * Declares that a script site uses the V1.AssetLookup and V1.Gadgets.Updaters scripts.
 */
namespace ElviRa.Web
{
    public class V1MyWorkOwnerLookupFilterScriptSiteConfiguration : IScriptSiteConfiguration
    {
        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.Uses("V1.AssetLookup");
            scriptSite.Uses("V1.Gadgets.Updaters");
        }
    }
}
