using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using ElviRa.Utility;

namespace ElviRa.Web
{
    /// <summary>
    /// This is a  WebControl (but not a Widget because it's not rendered into a DetailPage. 
    /// The control is fixed within a page member of the Base Page.
    /// 
    /// The control renders the PendingUpdates field to the ElviRa-Gadgets form field.
    /// The control also interprets postback json into property changes.
    /// </summary>
    public class PagePostBackHandler : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// The first five characters are a prefix and are dropped; a shorter argument throws. The
        /// rest must be a JSON object of string pairs, each handed to the page.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string json = eventArgument.Remove(0, 5);
            var pairs = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            foreach (var pair in pairs)
            {
                string key = pair.Key;
                string val = pair.Value;
                ProcessField(key, val);
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);

            // Serializes the page's pending updates into a hidden field on every render for the
            // client to read.
            Page.ClientScript.RegisterHiddenField("_V1_Gadgets_Parameters", Json.Serialize(((IBasePage)Page).PendingUpdates));
        }

        private void ProcessField(string key, string val)
        {
            ((IBasePage)Page).RaisePostBackEvent(key, val);
        }
    }
}
