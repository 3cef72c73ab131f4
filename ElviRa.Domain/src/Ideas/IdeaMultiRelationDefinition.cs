/*
 * A relation definition that differs from its base only by reporting itself as multivalue; it
 * forwards every constructor argument unchanged to the nine-argument base constructor.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas
{
    public class IdeaMultiRelationDefinition : IdeaRelationAttributeDefinition {
        public IdeaMultiRelationDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, bool isReadOnly, bool isRequired, IAssetType relatedType, string reciprocalRelation, string displayBy, string orderByName) : base(metaModel, assetType, name, isReadOnly, isRequired, relatedType, reciprocalRelation, displayBy, orderByName) {}

        public override bool IsMultivalue => true;
    }
}
