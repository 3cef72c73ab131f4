/*
 * Inactivates or reactivates a retrospective; the two concrete operations pass
 * RetrospectiveState.Inactive or RetrospectiveState.Active to the shared SetState.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public abstract class RetrospectiveOperation : BaseOperationExecutor {
        /// <summary>
        /// Saves a StandardAsset for oid carrying only Retrospective.AssetState, resolved through
        /// the meta model argument, under SaveReason.ExecuteOperation, and returns what svc.Save
        /// returns.
        /// </summary>
        protected object SetState(RetrospectiveState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
            IAttributeDefinition assetState = meta.GetAttributeDefinition("Retrospective.AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, state);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
    public class InactivateRetrospective : RetrospectiveOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(RetrospectiveState.Inactive, oid, svc, MetaModel, changeComment);
        }
    }
    public class ReactivateRetrospective : RetrospectiveOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(RetrospectiveState.Active, oid, svc, MetaModel, changeComment);
        }
    }
}
