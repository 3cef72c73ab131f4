/*
 * Sends the standard MVC unauthorized response, then adds a WWW-Authenticate header naming the
 * Federated scheme.
 */
using System.Web;
using System.Web.Mvc;

namespace ElviRa.Web.Framework
{
    public class FederateAuthNotAuthorizedResult : HttpUnauthorizedResult
    {
        public override void ExecuteResult(ControllerContext context)
        {
            base.ExecuteResult(context);
            context.HttpContext.Response.AddHeader("WWW-Authenticate", "Federated");
        }
    }
}
