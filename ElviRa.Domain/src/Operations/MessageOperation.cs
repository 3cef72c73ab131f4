/*
 * Message state operations share one save path: each concrete class picks either SubState or
 * AssetState and a value, and a static helper writes that one attribute onto a fresh asset for the
 * oid and saves it. MarkMessageAsRead and MarkMessageAsUnread set SubState to Closed and Active,
 * and MarkMessageAsArchived and MarkMessageAsUnarchived set AssetState to Closed and Active.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public abstract class MessageOperation : BaseOperationExecutor
    {
        /// <summary>
        /// The SubState definition is looked up on the oid's own asset type, so this works for any
        /// asset type that defines SubState. The asset carries only the oid and this one value when
        /// it is saved.
        /// </summary>
        protected static object SetSubState(AssetState state, Oid oid, IServices svc, string changeComment) {
            IAttributeDefinition subStateAttributeDefinition = oid.AssetType.GetAttributeDefinition("SubState");
            Asset messageAsset = new StandardAsset(oid);
            messageAsset.SetCalculatedAttribute(subStateAttributeDefinition, state);
            return svc.Save(messageAsset, SaveReason.ExecuteOperation, changeComment);
        }
        /// <summary>
        /// Same steps as SetSubState, but it targets AssetState, which is what the archive and
        /// unarchive classes change.
        /// </summary>
        protected static object SetState(AssetState state, Oid oid, IServices svc, string changeComment) {
            IAttributeDefinition assetStateAttributeDefinition = oid.AssetType.GetAttributeDefinition("AssetState");
            Asset messageAsset = new StandardAsset(oid);
            messageAsset.SetCalculatedAttribute(assetStateAttributeDefinition, state);
            return svc.Save(messageAsset, SaveReason.ExecuteOperation, changeComment);
        }
    }
    public class MarkMessageAsRead : MessageOperation
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            return MessageOperation.SetSubState(AssetState.Closed, oid, svc, changeComment);
        }
    }

    public class MarkMessageAsUnread : MessageOperation
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            return MessageOperation.SetSubState(AssetState.Active, oid, svc, changeComment);
        }
    }

    public class MarkMessageAsUnarchived : MessageOperation
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            return MessageOperation.SetState(AssetState.Active, oid, svc, changeComment);
        }
    }

    public class MarkMessageAsArchived : MessageOperation
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            return MessageOperation.SetState(AssetState.Closed, oid, svc, changeComment);
        }
    }
}
