/*
 * Exposes a read-only local date derived from a UTC date attribute of the same Ideas asset type.
 * SelectValue reads the UTC attribute's parsed value and converts it with a converter built at
 * construction from the meta model's current time zone. GetNeededAttributes names the UTC
 * attribute so that callers select it too.
 */
using ElviRa.Contract;
using ElviRa.Utility;

namespace ElviRa.Domain.Ideas {
    public class IdeaLocalDateAttributeDefinition : IdeaAttributeDefinition, INeedOtherAttributes {
        private readonly UTCToLocal toLocal;
        private readonly IdeaUtcDateAttributeDefinition utcAttribute;
        private readonly AttributeSelection neededAttributes;

        internal IdeaLocalDateAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, IdeaUtcDateAttributeDefinition utcAttribute) : base(metaModel, assetType, name, AttributeType.Date, true, false, false, false, name) {
            toLocal = new UTCToLocal(metaModel.CurrentTimeZone);
            this.utcAttribute = utcAttribute;
            neededAttributes = new AttributeSelection { utcAttribute };
        }

        internal override object SelectValue(IdeaSelectContext context) {
            return toLocal.Transform(utcAttribute.SelectValue(context));
        }

        public AttributeSelection GetNeededAttributes() {
            return neededAttributes;
        }
    }
}
