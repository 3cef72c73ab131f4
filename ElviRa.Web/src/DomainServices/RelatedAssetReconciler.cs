/*
 * Saves an asset together with any related assets that must change with it, and returns the saved
 * oid.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.DomainServices {
    public static class RelatedAssetReconciler {
        public static Oid SaveAsset(IList<IRelatedAssetModifier> relatedAssetModifiers, Asset asset, ElviRa.Services.SaveReason saveReason, string comment) {
            Oid savedOid;
            // With modifiers, the asset and each related asset go into one batch, and each
            // modifier links the two updates before execution. The oid is read from the update
            // afterwards. With no modifiers, a plain save is used.
            if (relatedAssetModifiers.Any()) {
                var batch = Global.Services.SaveBatch(saveReason, comment);
                var update = batch.SaveAsset(asset);
                foreach (var relatedAssetModifier in relatedAssetModifiers) {
                    var relatedAssetUpdate = batch.SaveAsset(relatedAssetModifier.RelatedAsset);
                    relatedAssetModifier.ApplyModification(update, relatedAssetUpdate);
                }

                batch.Execute();
                savedOid = update.AssetOid;
            }
            else {
                savedOid = Global.Services.Save(asset, saveReason, comment);
            }

            return savedOid;
        }
    }
}
