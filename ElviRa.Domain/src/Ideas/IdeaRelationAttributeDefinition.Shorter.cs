/*
 * Describes a relation attribute of an Ideas asset type. It keeps the related type and the names
 * of its reciprocal and display-by attributes, and turns those names into definitions each time
 * they are read.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public class IdeaRelationAttributeDefinition : IdeaAttributeDefinition {        
        public IdeaRelationAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, bool isReadOnly, bool isRequired, IAssetType relatedType, string reciprocalRelation, string displayBy, string orderByName, string validValuesFilter) : base(metaModel, assetType, name, AttributeType.Relation, isReadOnly, isRequired, false, false, orderByName, false) {
            RelatedAssetType = relatedType;
            _reciprocalRelationDef = reciprocalRelation;
            _displayByDef = displayBy;
        }

        public IdeaRelationAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, bool isReadOnly, bool isRequired, IAssetType relatedType, string reciprocalRelation, string displayBy, string orderByName) : base(metaModel, assetType, name, AttributeType.Relation, isReadOnly, isRequired, false, false, orderByName, false) {
            RelatedAssetType = relatedType;
            _reciprocalRelationDef = reciprocalRelation;
            _displayByDef = displayBy;
        }

        /// <summary>
        /// Looked up on the related type, not the owning type; an empty name yields null.
        /// </summary>
        public override IAttributeDefinition ReciprocalRelation => !string.IsNullOrEmpty(_reciprocalRelationDef) ? RelatedAssetType.GetAttributeDefinition(_reciprocalRelationDef) : null;

        /// <summary>
        /// With no display-by name, the relation displays by itself; otherwise the name is looked
        /// up on the owning AssetType through its GetAttributeDefinition.
        /// </summary>
        public override IAttributeDefinition DisplayByAttribute => !string.IsNullOrEmpty(_displayByDef) ? AssetType.GetAttributeDefinition(_displayByDef) : this;
    }
}
