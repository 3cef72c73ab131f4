/*
 * Defines a LocalizerTag attribute that is stored through a plain StringStoreModel just like
 * ordinary text. The constructor fixes it as optional and read-only by passing false for required
 * and true for read-only.
 */
using ElviRa.Data;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class SimpleLocalizerTagAttributeDefinition : SimpleTextAttributeDefinitionBase
    {
        public SimpleLocalizerTagAttributeDefinition(string name, AssetType assettype, string attributecolumn, bool isbasic) :
            base(name, assettype, AttributeType.LocalizerTag, false, true, attributecolumn, new StringStoreModel(name, attributecolumn), isbasic)
        {
        }

        public SimpleLocalizerTagAttributeDefinition(AssetType assettype, SimpleLocalizerTagAttributeDefinition basedef) :
            base(assettype, basedef)
        {
        }

    }
}
