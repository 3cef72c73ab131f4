/*
 * Switches a List asset between Inactive and Active without reading it first. Each Execute builds
 * a StandardAsset from the oid, sets List.AssetState as a calculated attribute and saves it with
 * the ExecuteOperation reason. The two operations differ only in the ListState value they write.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    /// <summary>
    /// Sets the list value to Inactive with a state-only save.
    /// </summary>
    public class InactivateList : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("List.AssetState");
            Asset list = new StandardAsset(oid);
            list.SetCalculatedAttribute(assetState, ListState.Inactive);
            // Returns whatever svc.Save returns, and passes the caller's comment through
            // unchanged, even when it is empty.
            return svc.Save(list, SaveReason.ExecuteOperation, changeComment);
        }
    }

    /// <summary>
    /// Sets the list value back to Active.
    /// </summary>
    public class ActivateList : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("List.AssetState");
            Asset list = new StandardAsset(oid);
            list.SetCalculatedAttribute(assetState, ListState.Active);
            return svc.Save(list, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
