/*
 * Writes a single HTML line break through HtmlTextWriter.WriteBreak, with no attributes or
 * content.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
	public class V1BR : IRenderable
	{
		public void Render(HtmlTextWriter writer)
		{
			writer.WriteBreak();
		}
	}
}
