/*
 * Closes or reopens a timesheet by saving a StandardAsset for its oid with only
 * Timesheet.AssetState set, to AssetState.Closed or AssetState.Active, and returns the save
 * result. The two classes repeat the same steps and differ only in that value.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class InactivateTimesheet : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            // The attribute is resolved on each call through the base class MetaModel.
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Timesheet.AssetState");
            Asset timesheet = new StandardAsset(oid);
            timesheet.SetCalculatedAttribute(assetState, AssetState.Closed);
            return svc.Save(timesheet, SaveReason.ExecuteOperation, changeComment);
        }
    }

    public class ReactivateTimesheet : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Timesheet.AssetState");
            Asset timesheet = new StandardAsset(oid);
            timesheet.SetCalculatedAttribute(assetState, AssetState.Active);
            return svc.Save(timesheet, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
