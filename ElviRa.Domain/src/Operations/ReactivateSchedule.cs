/*
 * Reopens a schedule by building an asset that holds only the schedule's oid and setting its
 * AssetState to Active as a calculated attribute. It then saves that asset with the change comment
 * and returns the save result.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class ReactivateSchedule : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetStateAttributeDefinition = MetaModel.GetAttributeDefinition("Schedule.AssetState");
            Asset scheduleAsset = new StandardAsset(oid);
            scheduleAsset.SetCalculatedAttribute(assetStateAttributeDefinition, AssetState.Active);
            return svc.Save(scheduleAsset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
