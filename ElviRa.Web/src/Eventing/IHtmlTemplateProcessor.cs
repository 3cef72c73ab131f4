/*
 * Turns a named HTML template into its processed form.
 */
namespace ElviRa.Web.Eventing {
	public interface IHtmlTemplateProcessor {
		ProcessedHtmlTemplate ProcessTemplate(string templateName);
	}
}
