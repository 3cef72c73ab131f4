/*
 * Lets the current member watch or unwatch an asset by oid, check whether it is watched and list
 * watched oids, all through IAssetSubscriptionStore.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;

namespace ElviRa.Web.WebApi
{
	[RoutePrefix("api/watch")]
	[AuthorizeApi]
	public class WatchController : ApiController
	{
		readonly IAssetSubscriptionStore _subscriptionStore;

		public WatchController(IAssetSubscriptionStore subscriptionStore)
		{
			_subscriptionStore = subscriptionStore;
		}

		public sealed class WatchActionRequest
		{
			[Required]
			public string Oid { get; set; }

			[Required]
			public string Action { get; set; }
		}

		[HttpPost]
		[Route("")]
		public HttpResponseMessage Execute([FromBody]WatchActionRequest request)
		{
			// A missing or unparseable body binds to null, which is rejected before validation.
			if (request == null)
			{
				return Request.CreateResponse(HttpStatusCode.BadRequest, "Missing request body");
			}

			// The [Required] checks reject a missing Oid or Action, returning the model state
			// errors.
			if (!ModelState.IsValid)
			{
				return Request.CreateResponse(HttpStatusCode.BadRequest, ModelState);
			}

			if (request.Action == null)
			{
				return Request.CreateResponse(HttpStatusCode.BadRequest, "Invalid action");
			}

			// Action is matched case-insensitively, so "subscribe" and "SUBSCRIBE" both subscribe;
			// any other value falls through to the final 400.
			if (request.Action.EqualsIgnoringCase("Subscribe"))
			{
				_subscriptionStore.SubscribeToAsset(request.Oid);
				return Request.CreateResponse(HttpStatusCode.OK, new { oid = request.Oid, isWatching = true, action = "subscribe" });
			}

			if (request.Action.EqualsIgnoringCase("Unsubscribe"))
			{
				_subscriptionStore.UnsubscribeFromAsset(request.Oid);
				return Request.CreateResponse(HttpStatusCode.OK, new { oid = request.Oid, isWatching = false, action = "unsubscribe" });
			}

			return Request.CreateResponse(HttpStatusCode.BadRequest, "Invalid action");
		}

		[HttpGet]
		[Route("")]
		public HttpResponseMessage GetWatchStatus([FromUri] string oid)
		{
			// Whitespace-only oids are rejected as missing too.
			if (string.IsNullOrWhiteSpace(oid))
			{
				return Request.CreateResponse(HttpStatusCode.BadRequest, "Missing oid");
			}

			var isWatching = _subscriptionStore.HasSubscriptionForAsset(oid);
			return Request.CreateResponse(HttpStatusCode.OK, new { oid, isWatching });
		}

		[HttpGet]
		[Route("list")]
		public HttpResponseMessage GetWatchList()
		{
			// The list is returned wrapped in an object with an oids property.
			var oids = _subscriptionStore.GetWatchedOidsForMember();
			return Request.CreateResponse(HttpStatusCode.OK, new { oids });
		}
	}
}
