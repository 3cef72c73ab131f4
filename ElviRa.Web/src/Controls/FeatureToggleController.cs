/*
 * Lets a caller with the ManageConfig privilege set feature toggles by posting name and value
 * pairs. When the feature-toggle API setting is off, the call changes nothing and answers OK with
 * an empty object. Otherwise the usable pairs are gathered and passed to FeatureTogglesManager in
 * a single update, and any exception becomes a 500 response carrying the exception text.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controls
{
	public class CandidateFeatureToggle
	{
		/// <summary>
		/// Required.Always makes Json.NET reject a body in which either property is missing or
		/// null; empty strings still pass here and are filtered later.
		/// </summary>
		[JsonProperty(Required = Required.Always)]
		public string Name { get; set; }

		[JsonProperty(Required = Required.Always)]
		public string Value { get; set; }
	}

	public class FeatureToggleController : ApiController
	{
		[HttpPost]
		[AuthorizeApi(RequiredPrivilege = "ManageConfig")]
		[Route("api/featureToggle", Name = "SetFeatureToggles")]
		public HttpResponseMessage SetFeatureToggles([FromBody] CandidateFeatureToggle[] featureToggles)
		{
			if(!AppSettings.IsFeatureToggleAPIEnabled)
			{
				return Request.CreateResponse(HttpStatusCode.OK, new { });
			}

			try
			{
				UpdateFeatureToggles(featureToggles);
			}
			catch(Exception exception)
			{
				return Request.CreateResponse(HttpStatusCode.InternalServerError, new
				                                                                   {
				                                                                   	error = exception.ToString()
				                                                                   });
			}

			// Echoes the input array unchanged, including pairs that were skipped for an empty
			// name or value.
			return Request.CreateResponse(HttpStatusCode.OK, featureToggles);
		}

		private static void UpdateFeatureToggles(CandidateFeatureToggle[] featureToggles)
		{
			// Names compare without regard to case, and Set overwrites, so "Beta"="on" followed by
			// "beta"="off" leaves a single entry set to "off".
			var updates = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

			featureToggles.Where(candidateFeatureToggle =>
								 {
									 var hasName = !string.IsNullOrEmpty(candidateFeatureToggle.Name);
									 var hasValue = !string.IsNullOrEmpty(candidateFeatureToggle.Value);
									 return hasName && hasValue;
								 })
				.ForEach(candidateFeatureToggle => updates.Set(candidateFeatureToggle.Name, candidateFeatureToggle.Value));

			FeatureTogglesManager.Update(updates);
		}
	}
}
