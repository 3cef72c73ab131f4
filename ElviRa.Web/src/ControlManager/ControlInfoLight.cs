using ElviRa.Profile;

namespace ElviRa.Web.ControlManager {
    /// <summary>
    /// The part of a control's description that is known before any asset is loaded: enough for
    /// a builder to say which attributes it needs.
    /// </summary>
    public class ControlInfoLight {
        public IAttributeDefinition AttributeDefinition { get; set; }
        /// <summary>
        /// The control's config profile node; null when the token was not mapped by configuration.
        /// </summary>
        public IProfile Config { get; set; }
    }
}
