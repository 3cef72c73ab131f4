/*
 * Each action does nothing but throw a specific exception type, carrying a fixed or
 * caller-supplied message. LocalOnlyAttribute runs before every action and answers non-local
 * requests with 404, so the throws happen only for requests from the local machine.
 */
using System;
using System.Data;
using System.Web.Http;
using System.Web.Http.Filters;
using System.Web.Http.Controllers;
using System.Net;
using System.Net.Http;

namespace ElviRa.Web.WebApi {
	/// <summary>
	/// The action name in the URL selects which exception is thrown, and every action accepts only
	/// POST.
	/// </summary>
	[RouteAttribute("api/Doomsday/{action}")]
	[LocalOnly]
	public class DoomsdayController : ApiController {
		[HttpPost]
		public IHttpActionResult NullReferenceException()
		{
			throw new NullReferenceException();
		}

		[HttpPost]
		public IHttpActionResult ArgumentException(string value)
		{
			throw new ArgumentException(value, "value");
		}

		[HttpPost]
		public IHttpActionResult ArgumentNullException(string value)
		{
			throw new ArgumentNullException("value");
		}

		[HttpPost]
		public IHttpActionResult FormatException(string value)
		{
			throw new FormatException(value);
		}

		[HttpPost]
		public IHttpActionResult DataException()
		{
			// This message is a fixed string, while ArgumentException, FormatException,
			// MetaException and OidException carry the value passed by the caller.
			throw new DataException("Violation'Invalid'Doomsday");
        }

        [HttpPost]
        public IHttpActionResult AssetMissingException()
        {
            throw new AssetMissingException();
        }

        [HttpPost]
		public IHttpActionResult MetaException(string token)
		{
		    throw new MetaException("No idea what this is", token);
		}

        [HttpPost]
		public IHttpActionResult OidException(string oid)
		{
		    throw new OidException("No idea what this is", oid);
		}

        [HttpPost]
		public IHttpActionResult SecurityException()
		{
			throw new SecurityException("Violation'Security'Doomsday");
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	class LocalOnlyAttribute : ActionFilterAttribute {
		public override void OnActionExecuting(HttpActionContext ctx) {
			
			// Setting ctx.Response here short-circuits the pipeline, so the action never runs and
			// a remote caller sees only a 404.
			if(!ctx.RequestContext.IsLocal) {
				ctx.Response = ctx.Request.CreateResponse(HttpStatusCode.NotFound);
			}
		}
    }
}
