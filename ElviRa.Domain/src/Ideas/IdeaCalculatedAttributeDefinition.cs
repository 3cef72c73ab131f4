/*
 * Defines a read-only Ideas attribute whose value a delegate computes from the select context
 * instead of reading it from the result. GetNeededAttributes tells callers which other attribute
 * token must be selected for the delegate to work; when no token is passed, that token is null.
 */
using System;

namespace ElviRa.Domain.Ideas {
    public class IdeaCalculatedAttributeDefinition : IdeaAttributeDefinition, INeedOtherAttributes {
        private readonly Func<IdeaSelectContext, object> _calculation;
        private readonly string _neededSelectionToken;

        internal IdeaCalculatedAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, AttributeType attributeType, Func<IdeaSelectContext, object> calculation, string neededSelectionToken = null) : base(metaModel, assetType, name, attributeType, true, false, false, false, name) {
            _calculation = calculation;
            _neededSelectionToken = neededSelectionToken;
        }

        internal override object SelectValue(IdeaSelectContext ctx) {
            return _calculation(ctx);
        }

        public AttributeSelection GetNeededAttributes() {
            return new AttributeSelection(_neededSelectionToken, AssetType);
        }
    }
}
