using System.Collections;

namespace ElviRa.Web.ControlManager {
    /// <summary>
    /// Everything a control builder needs to render one attribute of one asset.
    /// </summary>
    public class ControlInfo : ControlInfoLight {
        public enum RenderMode {
            ReadOnly,
            Edit,
            /// <summary>
            /// Editing while the asset is being closed, when required-at-close fields are checked.
            /// </summary>
            Close
        }

        public Asset Asset { get; set; }
        /// <summary>
        /// The list the asset was loaded with, so builders can look at its siblings.
        /// </summary>
        public AssetList Assets { get; set; }
        public IControlManager Manager { get; set; }
        public RenderMode Mode { get; set; }
        /// <summary>
        /// Unsaved values keyed by attribute token; may be null.
        /// </summary>
        public IDictionary PendingUpdates { get; set; }

        public bool IsEditable => Mode == RenderMode.Edit || Mode == RenderMode.Close;

        /// <summary>
        /// In Close mode, an attribute listed among the asset's important fields must be filled.
        /// </summary>
        public bool IsControlRequiredAtClose => Mode == RenderMode.Close && Helper.IsImportant(Asset, AttributeDefinition);

        public object GetAttributeValue() {
            return Asset.GetAttributeValue(AttributeDefinition);
        }
    }
}
