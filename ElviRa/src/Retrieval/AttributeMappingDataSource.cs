/*
 * Maps one named attribute onto assets. GetSelection resolves the definition and returns it as the
 * whole selection, and GetValue later reads that attribute from each asset. GetValue relies on the
 * definition that GetSelection stored, so GetSelection must run first.
 */
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Retrieval
{
    internal class AttributeMappingDataSource: IMappingDataSource
    {
        private readonly IMetaModel _meta;
        private readonly string _attributeDefinitionName;
        private IAttributeDefinition _attributeDefinition;

        public AttributeMappingDataSource(string attributeDefinitionName, IMetaModel meta)
        {
            _attributeDefinitionName = attributeDefinitionName;
            _meta = meta;
        }
        public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
        {
            // The asset type's own definition takes precedence; the meta model lookup runs only
            // when the type has none by that name.
            if (!assetType.TryGetAttributeDefinition(_attributeDefinitionName, out _attributeDefinition)) {
                _attributeDefinition = _meta.GetAttributeDefinition(_attributeDefinitionName);
            }
            return new[] {_attributeDefinition};
        }

        public object GetValue(Asset asset)
        {
            var attribute = asset.GetAttribute(_attributeDefinition);
            if (attribute != null) {
                // Multivalue attributes yield their Values collection and the others their single
                // Value; an asset without the attribute gives null.
                return attribute.Definition.IsMultivalue ? attribute.Values : attribute.Value;
            }
            return null;
        }
    }
}
