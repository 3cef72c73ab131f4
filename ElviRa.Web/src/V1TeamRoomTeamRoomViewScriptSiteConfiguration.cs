/*
 * Declares that a script site uses the V1.ActivityStream script.
 */
namespace ElviRa.Web
{
    public class V1TeamRoomTeamRoomViewScriptSiteConfiguration : IScriptSiteConfiguration
    {
        public void Configure(IScriptSite scriptSite)
        {
            scriptSite.Uses("V1.ActivityStream");
        }
    }
}
