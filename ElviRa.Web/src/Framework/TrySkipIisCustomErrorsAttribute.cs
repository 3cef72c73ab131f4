using System.Web.Mvc;

namespace ElviRa.Web.Framework
{
    /// <summary>
    /// Insist that IIS allow the use of custom error Web form, rather than
    /// the default IIS error generation.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method,  Inherited = true, AllowMultiple = false)]
    public class TrySkipIisCustomErrorsAttribute : ActionFilterAttribute
    {
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            // Without this flag IIS may replace an error response from the application with its
            // own error page.
            filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
        }
    }
}
