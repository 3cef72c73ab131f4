using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace ElviRa {
    /// <summary>
    /// The public face of an asset's attribute value (see <see cref="Attribute"/>): the loaded
    /// value, the pending change and its deltas.
    /// </summary>
    public interface IAttribute {
        IAttributeDefinition Definition { get; }
        Asset Asset { get; }
        object Value { get; }
        IList Values { get; }
        object OriginalValue { get; }
        IList OriginalValues { get; }
        object NewValue { get; }
        IList AddedValues { get; }
        IList RemovedValues { get; }
        bool HasChanged { get; }
        IEnumerable<Oid> AssignedValues { get; }
        bool HasAssigned { get; }
        AssetList ValidValues { get; }
        XmlNode ToXml();
        void ToXml(XmlWriter writer);
    }
}
