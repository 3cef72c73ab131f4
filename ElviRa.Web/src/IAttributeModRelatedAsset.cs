/*
 * Writes an attribute value and also receives the related-asset modifiers for that write.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IAttributeModRelatedAsset {
    void Write(Asset asset, IAttributeDefinition def, object value , IList<IRelatedAssetModifier> relatedModifiers);
}
