/*
 * Renders a security exception's message, localized through Global.Loc, inside a div with class
 * "SecurityException".
 */
using System.Web.UI;
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
    public class SecurityExceptionWidget : Widget
    {
        private SecurityException _exception;

        public SecurityExceptionWidget(SecurityException e)
        {
            _exception = e;
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            // A null exception renders nothing, not even an empty div.
            if(_exception == null) { return; }
            writer.AddAttribute("class", "SecurityException");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // The message is passed to Global.Loc.Resolve, so it is treated as a resource key.
            writer.Write(Global.Loc.Resolve(_exception.Message));
            writer.RenderEndTag();
        }
    }
}
