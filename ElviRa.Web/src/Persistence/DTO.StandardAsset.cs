using System.Collections;

namespace ElviRa.Web.Persistence {
    public abstract partial class DTO {
        /// <summary>
        /// Builds the asset to save: a new asset of GetAssetType() while OidToken is null, else the
        /// stored asset by its oid, carrying the writeable properties (only the posted ones for
        /// classes tracked dirty on the client). Multi-value attributes get each item added.
        /// </summary>
        public Asset ToStandardAsset() {
            var asset = OidToken == null ? new StandardAsset(GetAssetType()) : new StandardAsset(Helper.ToOid(OidToken));

            foreach (var definition in GetWriteableDefintions(GetPostedFormNames())) {
                var values = definition.Value as IEnumerable;
                if (definition.Key.IsMultivalue && values != null && !(definition.Value is string)) {
                    foreach (var value in values)
                        asset.AddAttributeValue(definition.Key, value);
                } else {
                    asset.SetAttributeValue(definition.Key, definition.Value);
                }
            }

            return asset;
        }
    }
}
