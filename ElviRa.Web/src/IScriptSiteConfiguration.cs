/*
 * Applies configuration to an IScriptSite.
 */
namespace ElviRa.Web;

public interface IScriptSiteConfiguration
{
    void Configure(IScriptSite scriptSite);
}
