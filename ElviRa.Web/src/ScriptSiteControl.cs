/*
 * Renders the page's script site, taken from an IBasePage page or else resolved from the service
 * locator, and writes nothing when none is found.
 */
using System.Web.UI;

namespace ElviRa.Web
{
    public class ScriptSiteControl : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            var basePage = Page as IBasePage;
            var scriptSite = basePage != null ? basePage.ScriptSite : ServiceLocator.Locator.Resolve<IScriptSite>();
            if(scriptSite!= null)
                scriptSite.Render(writer);
        }
    }
}
