/*
 * Serves a one-time download. It finds a DownloadMPXInfo cached under the request's "Key" value
 * and removes it from the cache. The entry then renders itself to the response. If the key or the
 * cache entry is missing, nothing is written.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web;
using ElviRa.Web.Util;
using System.Web.UI.HtmlControls;

namespace ElviRa.Web
{
    public class DownloadFile : PageWithoutViewState
    {
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            string key = this.Request["Key"];
            if(key == null)
                return;

            DownloadMPXInfo export = this.Page.Cache[key] as DownloadMPXInfo;
            if(export == null)
                return;

            // Removed before rendering, so a second request with the same key finds nothing.
            this.Page.Cache.Remove(key);
            export.Render(this.Response);
        }
    }
}
