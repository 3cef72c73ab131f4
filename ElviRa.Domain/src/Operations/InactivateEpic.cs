/*
 * Marks an epic as deleted by saving a fresh asset for the oid whose only change is its
 * AssetState, set as a calculated attribute.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class InactivateEpic : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            Asset epicAsset = new StandardAsset(oid);
            // Inactivating an epic sets it to Deleted, not Closed.
            epicAsset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Epic.AssetState"), AssetState.Deleted);
            // Whatever the save returns is the operation's result.
            return svc.Save(epicAsset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
