/*
 * Renders a pick-from-popup field. It writes a hidden input carrying the control's ID, attributes
 * and Value, then an optional AssetLink. After that comes a span with an empty container, a search
 * link that opens PopupURL in a popup window, and optionally a clear link. These controls are
 * rebuilt on every render from the current properties.
 */
using System.Web;
using System.Web.UI;
using ElviRa.Localization;

namespace ElviRa.Web.Controls
{
    [ValidationProperty("Value")]
    public class PopupControl : V1Container
    {
        private readonly ILocalizerResolver _loc;

        public PopupControl(ILocalizerResolver loc)
        {
            _loc = loc;
        }

        public string Value { get; set; }

        public IRenderable AssetLink { get; set; }

        public string PopupURL { get; set; }

        public string PopupText { get; set; }

        public bool IsClearLinkVisible { get; set; }

        private IRenderable BuildControls()
        {
            // PopupText, when set, replaces the localized default title.
            var searchLink = new V1Link("popup-control-search")
            {
                Title = PopupText ?? _loc.Resolve("Search'Popup")
            };
            // PopupURL is escaped before being inserted into a quoted script string.
            Widget.HookEvent(searchLink, "click", "JALVERIA.Widgets.CrossPopWindow('" + HttpUtility.JavaScriptStringEncode(PopupURL) + "',event,this);");

            var span = new V1Span
            {
                new V1Container(),
                searchLink
            };

            // Marks the span with _v1_popkeep="1" for client script.
            span.Attributes.Add("_v1_popkeep", "1");

            // When IsClearLinkVisible is true the link is always added and hooked, but it gets its
            // text only when there is a value to clear.
            if (IsClearLinkVisible)
            {
                var clearLink = new V1Link("ActionLinks");
                if (CanClearTheValue) clearLink.AddControl(_loc.Resolve("Link'Clear"));
                Widget.HookEvent(clearLink, "click", "JALVERIA.Widgets.ClearPopSelect(this);");

                span.Add(clearLink);
            }

            return span;
        }

        private bool CanClearTheValue
        {
            // An empty value and the literal "NULL" both count as no value.
            get { return false == string.IsNullOrEmpty(Value) && Value != "NULL"; }
        }

        public override void Render(HtmlTextWriter writer)
        {
            var hidden = new System.Web.UI.HtmlControls.HtmlInputHidden() {ID = ID};

            // Value is passed along only when non-empty, so an empty value renders the hidden
            // input without a value attribute.
            if (false == string.IsNullOrEmpty(Value)) Attributes.Add("value", Value);

            // Every attribute on this control, including that value, is copied to the hidden
            // input, which is the element that carries the ID.
            foreach (string attribute in Attributes.Keys)
            {
                hidden.Attributes.Add(attribute, Attributes[attribute]);
            }

            hidden.RenderControl(writer);

            if (AssetLink != null) AssetLink.Render(writer);
            BuildControls().Render(writer);
        }
    }
}
