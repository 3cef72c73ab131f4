/*
 * Defines a plain text attribute whose values live in a StringStoreModel built from the attribute
 * name and column. Querying, full-text matching and write handling all come from
 * SimpleTextAttributeDefinitionBase unchanged.
 */
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class SimpleTextAttributeDefinition : SimpleTextAttributeDefinitionBase
    {
        public SimpleTextAttributeDefinition(string name, AssetType assettype, bool isrequired, bool isreadonly, string attributecolumn, bool isbasic) :
            base(name, assettype, AttributeType.Text, isrequired, isreadonly, attributecolumn, new StringStoreModel(name, attributecolumn), isbasic)
        {
        }

        public SimpleTextAttributeDefinition(AssetType assettype, SimpleTextAttributeDefinition basedef) :
            base(assettype, basedef)
        {
        }

    }
}
