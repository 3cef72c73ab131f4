/*
 * Event definition tied to a single attribute, which it exposes through RelevantAttribute.
 */
using ElviRa.Meta;

namespace ElviRa {
    /// <summary>
    /// IAttributeEventDefinition
    /// </summary>
    public interface IAttributeEventDefinition : IEventDefinition {
        /// <summary>
        /// RelevantAttribute
        /// </summary>
        IAttributeDefinition RelevantAttribute {
            get;
        }
    }
}
