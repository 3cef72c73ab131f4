/*
 * Read-only display of a timebox state code. A non-null code is localized under "StateCode'" plus
 * the code, and that same text is used for rendering, export text and export data. The builder
 * never allows editing and requests no extra attributes.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using static ElviRa.DB;

namespace ElviRa.Web.ControlManager.Controls
{
   
    public class TimeboxStateCodeBuilder : IControlBuilder
    {
        private readonly ILocalizer Loc;

        public TimeboxStateCodeBuilder(ILocalizer loc)
        {
            Loc = loc;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            string text = GetText(info);
            // Empty or null text yields an empty container instead of one holding an empty string.
            if (!string.IsNullOrEmpty(text))
            {
                return new V1Container { text };
            }
            return new V1Container();
        }

        public string GetExportText(ControlInfo info)
        {
            return GetText(info);
        }

        public object GetExportData(ControlInfo info)
        {
            return GetText(info);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return AttributeSelection.Empty;
        }

        private string GetText(ControlInfo info)
        {
            Str code = new Str(info.GetAttributeValue());
            // Only a non-null code is localized; a null code falls through to Str's own string
            // form.
            if (!code.IsNull)
            {
                return Loc.Resolve("StateCode'" + (string) code);
            }
            return code.ToString();
        }

        public bool IsEditable(ControlInfo info)
        {
            // Always false, so GetRenderableControl never builds an editor for this attribute.
            return false;
        }
    }

}
