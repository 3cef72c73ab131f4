/*
 * Anything that renders itself to a System.Web HtmlTextWriter.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls;

public interface IRenderable
{
	void Render(HtmlTextWriter writer);
}
