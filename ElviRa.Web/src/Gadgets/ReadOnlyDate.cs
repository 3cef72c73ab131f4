/*
 * Shows a date attribute as text and never allows editing. Export text matches the display, while
 * export data is a DateTime, or null for a null value. It asks the query to select its own
 * attribute.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class ReadOnlyDate : IControlBuilder {
        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            return new V1Container { GetText(info)};
        }

        private string GetText(ControlInfo info) {
            DB.DateTime value = new DB.DateTime(info.GetAttributeValue());
            return value.ToString();
        }

        public string GetExportText(ControlInfo info) {
            return GetText(info);
        }

        public object GetExportData(ControlInfo info) {
            DB.DateTime value = new DB.DateTime(info.GetAttributeValue());
            // Null dates export as null rather than as a default DateTime.
            return value.IsNull ? null : value.ToDateTime();
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return new AttributeSelection { dietInfo.AttributeDefinition };
        }

        public bool IsEditable(ControlInfo info) {
            return false;
        }
    }
}
