/*
 * Marks attribute definitions required or optional and asks about one, or about any on an asset
 * type. It can make all of a type's attributes optional and loads from a meta model.
 */
namespace ElviRa.Meta
{
    public interface IRequiredAttributeDefinitionService
    {
        void MakeRequired(IAttributeDefinition attributeDefinition);
        void MakeOptional(IAttributeDefinition attributeDefinition);
        bool IsRequired(IAttributeDefinition attributeDefinition);
        bool IsAnyAttributeRequired(IAssetType assetType, IMetaModel metaModel);
        void Load(IMetaModel metaModel);

        void MakeAllAttributesOptional(IAssetType assetType, IMetaModel meta);
    }
}
