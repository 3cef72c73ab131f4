/*
 * Applies write rules for an attribute value, with a list of related-asset modifiers.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IAttributeModifierRelatedAsset {
    void ApplyWriteRules(Asset a, IAttributeDefinition d, object v, IList<IRelatedAssetModifier> l);
}
