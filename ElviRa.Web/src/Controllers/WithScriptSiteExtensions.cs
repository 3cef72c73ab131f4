/*
 * Wraps a view result so that, once the view has written its output, the script site renders into
 * the same response writer, after the view's markup. The script site is resolved from the service
 * locator on first use and then cached for that result.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public static class WithScriptSiteExtensions
    {
        public static ActionResult WithScriptSite(this IceNineController controller, ViewResultBase actual)
        {
            return new WithScriptSiteActionResult(actual);
        }

        private class WithScriptSiteActionResult : ActionResult
        {
            private readonly ActionResult _actual;
            private IScriptSite _scriptSite;

            private IScriptSite ScriptSite
            {
                get { return _scriptSite ?? (_scriptSite = Locator.Resolve<IScriptSite>()); }
            }

            public WithScriptSiteActionResult(ViewResultBase actual)
            {
                _actual = actual;
            }

            public override void ExecuteResult(ControllerContext context)
            {
                _actual.ExecuteResult(context);
                // This runs after the view, so the scripts follow the markup; swapping the two
                // lines would emit them first.
                ScriptSite.Render(new V1HtmlTextWriter(context.HttpContext.Response.Output));
            }
        }
    }
}
