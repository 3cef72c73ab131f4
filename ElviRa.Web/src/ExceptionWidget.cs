/*
 * Renders a captured exception through ExceptionGadget, using this widget's configured path.
 */
using System;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web
{
    public class ExceptionWidget : Widget
    {
        private readonly Exception _exception;

        public ExceptionWidget(Exception e)
        {
            _exception = e;
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            // The gadget is built at render time, not when the widget is constructed.
            ExceptionGadget.CreateException(_exception, Config.Path).Render(writer);
        }
    }
}
