/*
 * In read-only mode, renders the text as a mailto link that opens in a new window. Null or empty
 * text gives an empty container, and editing is inherited from Text.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using System.Web;

namespace ElviRa.Web.ControlManager.Controls
{
	public class Email : Text
	{
		public Email(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

		protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
		{
			string text = GetText(info);
			// The href uses the raw text, while the visible link text is HTML-encoded.
			return string.IsNullOrEmpty(text) ? 
				new V1Container() :
				new V1Link("link")
					{
						Href = "mailto:" + text,
						Target = "_blank",
						Text = HttpUtility.HtmlEncode(text)
					};
		}
	}
}
