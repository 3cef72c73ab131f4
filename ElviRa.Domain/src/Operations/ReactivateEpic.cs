/*
 * Reactivates an epic by saving a fresh asset for the oid whose only change is AssetState, set to
 * WorkitemState.Active.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class ReactivateEpic : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            Asset epicAsset = new StandardAsset(oid);
            // Returns the epic to Active from any state.
            epicAsset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Epic.AssetState"), WorkitemState.Active);
            // The save result is the operation's return value.
            return svc.Save(epicAsset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
