/*
 * Marks an asset deleted by saving a StandardAsset for its oid with the asset type's own
 * AssetState set to Deleted under SaveReason.DeleteAsset. A null or empty change comment is
 * replaced by "Deleted".
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class Delete : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetStateAttribute = oid.AssetType.GetAttributeDefinition("AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetStateAttribute, AssetState.Deleted);
            string comment = string.IsNullOrEmpty(changeComment) ? "Deleted" : changeComment;
            return svc.Save(asset, SaveReason.DeleteAsset, comment);
        }
    }
}
