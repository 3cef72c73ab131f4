/*
 * Renders an icon as an svg element that points to a symbol by id through a use element, taking
 * the class, style, title and id from an IconModel. RenderToHtml returns the same markup as a
 * string.
 */
using System.IO;
using System.Web.UI;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controls
{
	public class V1Svg : V1ControlRenderer
	{
		private readonly IconModel _model;

		public V1Svg(IconModel model)
		{
			_model = model;
		}

		protected override HtmlTextWriterTag Tag
		{
			get { return HtmlTextWriterTag.Unknown; }
		}

		public override void Render(HtmlTextWriter writer)
		{
			// AddAttribute queues attributes for the next RenderBeginTag, so each attribute must
			// be added before its tag is opened.
			writer.AddAttribute("focusable", "false");
			writer.AddAttribute("class", _model.ClassName);
			writer.AddAttribute("style", _model.Style);
			writer.AddAttribute("aria-labelledby", "title");
			writer.RenderBeginTag("svg");
			// A title is written inside both svg and use; an empty title still produces an empty
			// title element.
			RenderTitle(writer);

			writer.AddAttribute("xlink:href", "#" + _model.Id);
			writer.RenderBeginTag("use");
			RenderTitle(writer);
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		private void RenderTitle(HtmlTextWriter writer)
		{
			// The title text goes through WriteEncodedText, so markup in a title appears as text.
			writer.WriteFullBeginTag("title");
			if (!string.IsNullOrEmpty(_model.Title))
			{
				writer.WriteEncodedText(_model.Title);
			}
			writer.WriteEndTag("title");
		}

		public string RenderToHtml()
		{
			using (var stringWriter = new StringWriter())
			{
				Render(new V1HtmlTextWriter(stringWriter));

				return stringWriter.ToString();
			}
		}
	}
}
