/*
 * Defines an opaque attribute held in one column, passing AttributeType.Opaque and null for all
 * four value-filter arguments to the simple attribute base.
 */
namespace ElviRa.Meta {
    internal class OpaqueAttributeDefinition : SimpleAttributeDefinition {
        public OpaqueAttributeDefinition(string name, AssetType assettype, string column, bool isbasic) : base(name, assettype, AttributeType.Opaque, false, true, null, null, null, null, column, isbasic) { }

        public OpaqueAttributeDefinition(AssetType assettype, OpaqueAttributeDefinition basedef) : base(assettype, basedef) { }
    }
}
