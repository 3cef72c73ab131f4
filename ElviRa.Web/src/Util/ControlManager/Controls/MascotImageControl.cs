/*
 * Renders an image attribute through the Rooms/Mascot view, passing the image id and an editable
 * flag. Unlike the avatar control, it adds no hidden input and registers no updater or script. It
 * exports empty text and data, and asks for the attribute plus the asset type's read-only
 * attribute.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.Util.ControlManager.Controls {
    public class MascotImageControl : IControlBuilder {

        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            var renderObject = new {
                ImageId = info.GetAttributeValue(),
                IsEditable = IsEditable(info)
            };
            return new IceNineViewRenderer("Rooms", "Mascot", renderObject);
        }

        public string GetExportText(ControlInfo info) {
            return string.Empty;
        }

        public object GetExportData(ControlInfo info) {
            return string.Empty;
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return new AttributeSelection {
                dietInfo.AttributeDefinition, 
                dietInfo.AttributeDefinition.AssetType.ReadOnlyAttribute
            };
        }

        public bool IsEditable(ControlInfo info) {
            // True only when the control info allows edits and Helper does not report the asset as
            // read-only; the view's IsEditable flag comes from here.
            return info.IsEditable && !Helper.IsReadOnly(info.Asset);
        }
    }
}
