/*
 * Razor helpers that build encoded asset hover links from an oid token, repeat non-breaking
 * spaces, render a child action named in a route dictionary, and format a day count. They also
 * adapt a partial view to IRenderable.
 */
using System;
using System.Text;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;

namespace ElviRa.Web.Helpers
{
	public static class HtmlHelperExtensions
	{
		public static IRenderable PartialToIRenderable(this HtmlHelper helper, string viewName)
		{
			return new IceNinceIRenderableAdapter(helper, viewName);
		}

		public static string AssetHover(this HtmlHelper html, string oidToken, object content)
		{
			// The oid token also serves as the link's rel value.
			return AssetHover(html, oidToken, content, oidToken);
		}

		public static string AssetHoverWithCss(this HtmlHelper html, string oidToken, object content, string css)
		{
			return AssetHoverWithCss(html, oidToken, content, oidToken, css);
		}

		private static string AssetHoverWithCss(this HtmlHelper html, string oidToken, object content, string id, string css)
		{
			// A blank token or content that prints as empty returns an empty string, so no empty
			// link is rendered.
			if(string.IsNullOrEmpty(oidToken) || content == null || string.IsNullOrEmpty(content.ToString()))
			{
				return "";
			}

			var urlResolver = Locator.Resolve<IUrlResolver>();
			var url = html.AttributeEncode(urlResolver.DetailPath(oidToken));
			var hrefUrl = html.AttributeEncode(urlResolver.HoverPath(oidToken));
			// The URLs are attribute-encoded and the content HTML-encoded before they go into the
			// single-quoted markup; the css and id values are inserted as given.
			content = html.Encode(content);

			var classes = new[] { "open-by-name", "asset-hover", css }.Join(" ");
			// The data-assettype value is the token of the asset type parsed from the oid token.
			var assetType = Helper.ToOid(oidToken).AssetType.Token;
			var link = string.Format("<a href='{0}' data-hoverhref='{1}' data-assettype='{5}' class='{2}' target='_blank' rel='{3}'>{4}</a>", url, hrefUrl, classes, id, content, assetType);

			return link;
		}

		public static string AssetHover(this HtmlHelper html, string oidToken, object content, string id)
		{
			return AssetHoverWithCss(html, oidToken, content, id, "");
		}

		public static string Nbsp(this HtmlHelper html, int times)
		{
			var builder = new StringBuilder();
			// Zero or a negative count gives an empty string; 3 gives "&nbsp;&nbsp;&nbsp;".
			for(var i = 0; i < times; i++)
			{
				builder.Append("&nbsp;");
			}

			return builder.ToString();
		}

		public static void RenderRoute(this HtmlHelper helper, System.Web.Routing.RouteValueDictionary routeValues)
		{
			if(routeValues == null)
			{
				throw new ArgumentNullException("routeValues");
			}

			// The action name is read from the "action" entry, and the whole dictionary is passed
			// on as route values.
			var action = (string) routeValues["action"];
			helper.RenderAction(action, routeValues);
		}

		public static string InDays(this double age)
		{
			// The "0" format rounds to a whole number, so 2.6 becomes "3".
			return age.ToString("0");
		}
	}

	public class IceNinceIRenderableAdapter : IRenderable
	{
		private readonly HtmlHelper _helper;
		private readonly string _viewName;

		public IceNinceIRenderableAdapter(HtmlHelper helper, string viewName)
		{
			_helper = helper;
			_viewName = viewName;
		}

		public void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// The partial is written through the helper's own view context, not through the writer
			// argument.
			_helper.RenderPartial(_viewName);
		}
	}
}
