/*
 * Lets one controller swap the global JSON formatter for the full-case one, in its own settings
 * only.
 */
namespace ElviRa.Web {
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Net.Http.Formatting;
	using System.Web.Http.Controllers;
	using ServiceLocator;

	public class OverrideCamelCaseFormattingAttribute : System.Attribute, IControllerConfiguration {
		public void Initialize(HttpControllerSettings controllerSettings, HttpControllerDescriptor controllerDescriptor) {
			// JsonFormatter returns the first JsonMediaTypeFormatter in the list, which after
			// WebApiConfig is the V1 formatter, so that one is removed.
			controllerSettings.Formatters.Remove(controllerSettings.Formatters.JsonFormatter);
			controllerSettings.Formatters.Insert(0, Locator.Resolve<FullCaseJsonSerializerFormatter>());
		}
	}
}
