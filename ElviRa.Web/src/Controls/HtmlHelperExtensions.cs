/*
 * MVC helper extensions that render a button element whose inner HTML is wrapped in a
 * flex-container div. An optional CSS class and attributes from an anonymous object or a
 * dictionary can be merged in.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace ElviRa.Web.Controls
{
	public static class HtmlHelperExtensions
	{
		public static MvcHtmlString Button(this HtmlHelper helper, string innerHtml, object htmlAttributes)
		{
			// Passes null as the class, so only classes given in htmlAttributes appear.
			return Button(helper, null, innerHtml, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));

		}

		public static MvcHtmlString Button(this HtmlHelper helper, string cssClass, string innerHtml, object htmlAttributes)
		{
			return Button(helper, cssClass, innerHtml, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
		}

		public static MvcHtmlString Button(this HtmlHelper helper, string cssClass, string innerHtml, IDictionary<string, object> htmlAttributes)
		{
			var button = helper.ButtonBuilder(innerHtml);
			button.MergeAttributes(htmlAttributes);
			if (cssClass != null)
			{
				button.AddCssClass(cssClass);
			}

			return MvcHtmlString.Create(button.ToString());
		}

		public static TagBuilder ButtonBuilder(this HtmlHelper helper, string innerHtml)
		{
			var flexContainer = new TagBuilder("div");
			flexContainer.AddCssClass("flex-container");
			// The inner HTML is inserted without encoding, so callers must pass ready-made markup.
			flexContainer.InnerHtml = innerHtml;

			var button = new TagBuilder("button")
			{
				InnerHtml = flexContainer.ToString()
			};
			return button;
		}
	}
}
