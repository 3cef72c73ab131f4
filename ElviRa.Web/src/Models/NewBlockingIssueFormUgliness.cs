using System.Collections;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// Since this thing is sent via ajax, we can't really rely on the final redirect to return context for us. So we made it explicit in here.
    /// </summary>
    public class NewBlockingIssueFormUgliness
    {
        public string Oid { get; set; }

        public string AddNewUrl
        {
            get
            {
                // The target page depends on the asset type: primary workitems go to one block
                // page, everything else to the epic page.
                var routeData = new Hashtable
                {
                    { "Entity", Oid.ToOid().AssetType.Is("PrimaryWorkitem".ToAssetType()) ? "BlockPrimaryWorkitemPage" : "BlockEpicPage" },
                    { "ContextManager", string.Format("{{AssetContext:{0}}}", Oid) },
                };
                return Locator.Resolve<IUrlResolver>().EntityPath(routeData);
            }
        }
    }
}
