using System;

namespace ElviRa.Domain.Ideas {
    /// <summary>
    /// A read-only attribute whose value comes from a delegate rather than a stored column.
    /// GetNeededAttributes tells the query layer which other token must be selected so the delegate
    /// has its input.
    /// </summary>
    public class IdeaCalculatedAttributeDefinition : IdeaAttributeDefinition, INeedOtherAttributes {
        private readonly Func<IdeaSelectContext, object> _calculation;
        private readonly string _neededSelectionToken;

        internal IdeaCalculatedAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, ElviRa.Meta.AttributeType attributeType, Func<IdeaSelectContext, object> calculation, string neededSelectionToken) : base(metaModel, assetType, name, attributeType, true, false, false, false, name) {
            _calculation = calculation;
            _neededSelectionToken = neededSelectionToken;
        }

        internal override object SelectValue(IdeaSelectContext ctx) {
            return _calculation(ctx);
        }

        public ElviRa.Contract.AttributeSelection GetNeededAttributes() {
            return new ElviRa.Contract.AttributeSelection(_neededSelectionToken, AssetType);
        }
    }
}
