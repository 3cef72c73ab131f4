/*
 * Internal contract for items that render to an HtmlTextWriter with a script site.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    interface ITopLevelRenderable
    {
        void Render(HtmlTextWriter writer, IScriptSite script);        
    }
}
