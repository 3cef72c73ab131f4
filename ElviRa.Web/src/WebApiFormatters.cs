/*
 * Two JSON formatters keep Web API's JsonMediaTypeFormatter behaviour but take their Newtonsoft
 * serializer from the injected IJsonSerializer: WebApiStyle for the global pipeline,
 * FullCaseWebApiStyle for controllers marked with OverrideCamelCaseFormattingAttribute.
 */
namespace ElviRa.Web {
	using System.Net.Http.Formatting;
	using Newtonsoft.Json;

	public class V1JsonSerializerFormatter : JsonMediaTypeFormatter {
		private readonly IJsonSerializer _json;
		public V1JsonSerializerFormatter(IJsonSerializer json) {
			_json = json;
		}

		public override JsonSerializer CreateJsonSerializer() {
			return _json.GetSerializerFor(JsonSerializerStyle.WebApiStyle);
		}
	}

	public class FullCaseJsonSerializerFormatter : JsonMediaTypeFormatter {
		private readonly IJsonSerializer _json;

		public FullCaseJsonSerializerFormatter(IJsonSerializer json) {
			_json = json;
		}

		public override JsonSerializer CreateJsonSerializer() {
			return _json.GetSerializerFor(JsonSerializerStyle.FullCaseWebApiStyle);
		}
	}
}
