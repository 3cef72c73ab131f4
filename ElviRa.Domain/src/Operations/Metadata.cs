/*
 * Adapts an IMetaModel to IMetadata by forwarding attribute and asset-type lookups by key,
 * unchanged, to the wrapped model.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Operations
{
    public class Metadata : IMetadata
    {
        private readonly IMetaModel _model;

        public Metadata(IMetaModel model) {
            _model = model;
        }

        public IAttributeDefinition GetAttributeDefinitionFor(string key) {
            return _model.GetAttributeDefinition(key);
        }

        public IAssetType GetAssetTypeDefinitionFor(string key) {
            return _model.GetAssetType(key);
        }
    }
}
