/*
 * Renders a Web Forms control or an IRenderable into an in-memory HTML string instead of writing
 * it to the response.
 */
namespace ElviRa.Web.Util {
	using System.IO;
	using System.Web;
	using System.Web.UI;
	using Controls;

	public static class ControlExtensions {
		
		public static string RenderToString(this Control control) {
			using (var stringWriter = new StringWriter())
			{
				using (var htmlTextWriter = new HtmlTextWriter(stringWriter))
				{
					control.RenderControl(htmlTextWriter);
				}

			    // This reads after the HtmlTextWriter is closed, so any buffered output has been
			    // flushed into the StringWriter.
			    return stringWriter.ToString();
			}
		}

        public static string RenderToString(this IRenderable control) {
			using (var stringWriter = new StringWriter())
			{
				using (var htmlTextWriter = new HtmlTextWriter(stringWriter))
				{
					control.Render(htmlTextWriter);
				}
				return stringWriter.ToString();
			}
		}
	}
}
