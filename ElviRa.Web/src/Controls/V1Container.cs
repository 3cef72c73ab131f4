/*
 * Emits only its children, with no wrapping element, because Render goes straight to
 * RenderContents.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
	public class V1Container : V1ControlRenderer
	{
		protected override HtmlTextWriterTag Tag
		{
			get { return HtmlTextWriterTag.Unknown; }
		}

		public override void Render(HtmlTextWriter writer)
		{
			RenderContents(writer);
		}
	}
}
