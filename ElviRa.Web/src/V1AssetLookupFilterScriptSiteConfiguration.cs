/*
 * Declares that a script site uses the V1.AssetLookup script.
 */
namespace ElviRa.Web
{
    public class V1AssetLookupFilterScriptSiteConfiguration : IScriptSiteConfiguration
    {
        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.Uses("V1.AssetLookup");
        }
    }
}
