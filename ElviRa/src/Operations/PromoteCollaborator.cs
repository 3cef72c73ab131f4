/*
 * Writes false to Member.IsCollaborator on an unread asset built from the oid, then saves it with
 * the ExecuteOperation reason and the caller's comment.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    /// <summary>
    /// Clears IsCollaborator instead of changing AssetState.
    /// </summary>
    public class PromoteCollaborator : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetAttributeValue(MetaModel.GetAttributeDefinition("Member.IsCollaborator"), false);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
