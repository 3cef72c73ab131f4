/*
 * Shows a numeric attribute using the N format and never allows editing; export data is the raw
 * attribute value, and no attributes are requested.
 */
using System;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets {
    public class ReadOnlyNumber : IControlBuilder {
        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            return new V1Container { GetText(info) };
        }

        public string GetText(ControlInfo info) {
            // N uses the current culture's group separator and two decimals by default, e.g.
            // 1234.5 gives 1,234.50 under en-US.
            return String.Format("{0:N}",info.GetAttributeValue());
        }

        public string GetExportText(ControlInfo info) {
            return GetText(info);
        }

        public object GetExportData(ControlInfo info) {
            return info.GetAttributeValue();
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return AttributeSelection.Empty;
        }

        public bool IsEditable(ControlInfo info) {
            return false;
        }
    }
}
