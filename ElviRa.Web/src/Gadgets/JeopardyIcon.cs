/*
 * Renders a jeopardy value as a div holding a good, caution or bad SVG icon with a localized
 * tooltip, or an empty "none" div when the value is NaN.
 */
using System;
using System.Web.UI;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets
{
    public class JeopardyIcon : IRenderable, IRenderer
    {
        private readonly ILocalizerResolver _loc;
        /// <summary>
        /// NaN means no value; WillRenderContent reports false for it.
        /// </summary>
        private readonly double _jeopardy;
        private readonly string _title;

        private JeopardyIcon(ILocalizerResolver loc)
        {
            _loc = loc;
        }

        public JeopardyIcon(ILocalizerResolver loc, double jeopardy, string title)
            : this(loc)
        {
            _jeopardy = jeopardy;
            _title = title;
        }

        public void Render(HtmlTextWriter writer)
        {
            if (double.IsNaN(_jeopardy))
            {
                new V1Div("value jeopardy none").Render(writer);
                return;
            }
            // The lowercased title becomes a CSS class, and the raw title ends each localization
            // key.
            var containerDiv = new V1Div(string.Format("value jeopardy {0}", _title.ToLowerInvariant()));
            // Below 0.4 is good, above 0.6 is bad, and 0.4 to 0.6 inclusive is caution; for
            // example, 0.5 and 0.6 both give dep-caution.
            if (_jeopardy < .4)
            {
                var title= _loc.Resolve("Jeopardy'Tick'Good'" + _title);
                var icon = new IconModel("dep-good", title);
                containerDiv.AddControl(new V1Svg(icon));
                containerDiv.Attributes["title"] = title;
            } else if (_jeopardy > .6)
            {
                var title= _loc.Resolve("Jeopardy'Tick'Bad'" + _title);
                var icon = new IconModel("dep-bad", title);
                containerDiv.AddControl(new V1Svg(icon));
                containerDiv.Attributes["title"] = title;
            } else
            {
                var title = _loc.Resolve("Jeopardy'Tick'Caution'" + _title);
                var icon = new IconModel("dep-caution", title);
                containerDiv.AddControl(new V1Svg(icon));
                containerDiv.Attributes["title"] = title;
            }
            containerDiv.Render(writer);
        }

        public bool WillRenderContent
        {
            get
            {
                return !double.IsNaN(_jeopardy);
            }
        }
    }
}
