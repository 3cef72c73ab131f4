/*
 * Inactivates or reactivates an issue; the two concrete operations pass IssueState.Inactive or
 * IssueState.Active to the shared SetState.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public abstract class IssueOperation : BaseOperationExecutor {
        /// <summary>
        /// Saves a StandardAsset for oid carrying only Issue.AssetState, looked up through the meta
        /// model argument, and returns what svc.Save returns under SaveReason.ExecuteOperation.
        /// </summary>
        protected object SetState(IssueState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
            IAttributeDefinition assetState = meta.GetAttributeDefinition("Issue.AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, state);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    public class InactivateIssue : IssueOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(IssueState.Inactive, oid, svc, MetaModel, changeComment);
        }
    }
    public class ReactivateIssue : IssueOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(IssueState.Active, oid, svc, MetaModel, changeComment);
        }
    }
}
