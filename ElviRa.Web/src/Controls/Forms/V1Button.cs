/*
 * Renders a button tag through V1ControlRenderer, with an optional CSS class passed to the base.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls.Forms
{
	public class V1Button : V1ControlRenderer
	{
	    public V1Button()
	    {
	    }

	    public V1Button(string cssclass) : base(cssclass)
	    {
	    }

	    protected override  HtmlTextWriterTag Tag
		{
			get { return HtmlTextWriterTag.Button; }
		}
	}
}
