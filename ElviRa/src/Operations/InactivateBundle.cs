/*
 * Closes a bundle by saving a StandardAsset for its oid with only Bundle.AssetState set to
 * AssetState.Closed, and returns the save result.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class InactivateBundle : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Bundle.AssetState"), AssetState.Closed);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
