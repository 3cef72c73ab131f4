/*
 * Builds the display for an avatar image attribute. When the control and asset allow editing, it
 * adds a hidden input that carries the attribute value. That input's generated ID is registered
 * both with the updater site under the attribute token and with the client-side avatar script in
 * the same render pass. Otherwise only the view renderer is returned. Export text and export data
 * are both empty strings.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.Util.ControlManager.Controls {
    public class AvatarImageControl : IControlBuilder {

        private readonly IUpdaterSite _updaterSite;
        private readonly IScriptSite _scriptSite;

        public AvatarImageControl(IUpdaterSite updaterSite, IScriptSite scriptSite) {
            _updaterSite = updaterSite;
            _scriptSite = scriptSite;
        }


        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            return IsEditable(info)
                       ? CreateEditableControl(info)
                       : CreateAvatarControl(info);
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info) {

            var hiddenControl = CreateHiddenControl(info);
            // Registers the hidden input under the attribute's token; the same generated ID is
            // then handed to the client script below.
            _updaterSite.RegisterUpdater(hiddenControl.ID, info.AttributeDefinition.Token);
            _scriptSite.Uses("V1.AvatarImageControl");
            _scriptSite.RegisterScript("V1.AvatarImageControl.Register(#)", hiddenControl.ID);

            return new V1Container {
                CreateAvatarControl(info), 
                hiddenControl
            };
        }

        private V1ControlRenderer CreateHiddenControl(ControlInfo info) {
            var hiddenInput = new V1Hidden
                {
                    ID = info.Manager.UniqueID(),
                    Value = info.GetAttributeValue().ToString()
                };

            // The starting value is also stored as originalvalue, the same attribute the other
            // editable drop-downs here set.
            hiddenInput.Attributes.Add("originalvalue", hiddenInput.Value);
            return hiddenInput;
        }


        private V1ControlRenderer CreateAvatarControl(ControlInfo info) {
            // IsEditable repeats the IsEditable(info) test, so the view receives the same flag
            // that chose the editable path.
            var renderObject = new {
                ImageId = info.GetAttributeValue(), 
                IsEditable = info.IsEditable && !Helper.IsReadOnly(info.Asset)
            };
            return new IceNineViewRenderer("Member", "Avatar", renderObject);
        }

        public string GetExportText(ControlInfo info) {
            return string.Empty;
        }

        public object GetExportData(ControlInfo info) {
            return string.Empty;
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            // The asset type's read-only attribute is requested alongside the value because
            // IsEditable checks Helper.IsReadOnly on the same asset.
            return new AttributeSelection {
                dietInfo.AttributeDefinition, 
                dietInfo.AttributeDefinition.AssetType.ReadOnlyAttribute
            };
        }

        public bool IsEditable(ControlInfo info) {
            return info.IsEditable && !Helper.IsReadOnly(info.Asset);
        }
    }
}
