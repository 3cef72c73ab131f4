/*
 * A Web API endpoint that takes attribute definition tokens and returns a JSON object mapping each
 * known definition token to whether that attribute can be marked important. Tokens the meta model
 * cannot resolve are left out of the result and do not fail the request.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using ElviRa.Meta;

namespace ElviRa.Web.Controls
{
	public class CanBeImportantController : ApiController
	{
		private IMetaModel _metaModel;

		public CanBeImportantController(IMetaModel metaModel)
		{
			_metaModel = metaModel;
		}

		[HttpPost]
		[Route("api/canbeimportant", Name = "CanBeImportant")]
		public HttpResponseMessage CanBeImportant([FromBody] string[] attributeDefinitionTokens)
		{
			// Two input tokens that resolve to the same definition token make ToDictionary throw.
			var canBeImportant = attributeDefinitionTokens.Select(attributeDefinitionToken => GetAttributeDefinition(attributeDefinitionToken))
																															.Where(attributeDefinition => attributeDefinition != null)
																															.ToDictionary(attributeDefinition => attributeDefinition.Token, attributeDefinition => Helper.CanBeImportant(attributeDefinition));
			return Request.CreateResponse(HttpStatusCode.OK, JObject.FromObject(canBeImportant));
		}

		private IAttributeDefinition GetAttributeDefinition(string attributeDefinitionToken)
		{
			IAttributeDefinition attributeDefinition;
			// The TryGet return value is ignored, and an unresolved token leaves the definition
			// null so the filter above drops it.
			_metaModel.TryGetAttributeDefinition(attributeDefinitionToken, out attributeDefinition);
			return attributeDefinition;
		}
	}
}
