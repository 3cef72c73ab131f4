/*
 * Inactivates or reactivates a request; the two concrete operations pass RequestState.Inactive or
 * RequestState.Active to the shared SetState.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public abstract class RequestOperation : BaseOperationExecutor {
        /// <summary>
        /// Saves a StandardAsset for oid carrying only Request.AssetState, resolved through the
        /// meta model argument, under SaveReason.ExecuteOperation, and returns the save result.
        /// </summary>
        protected object SetState(RequestState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
            IAttributeDefinition assetState = meta.GetAttributeDefinition("Request.AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, state);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    public class InactivateRequest : RequestOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(RequestState.Inactive, oid, svc, MetaModel, changeComment);
        }
    }
    public class ReactivateRequest : RequestOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(RequestState.Active, oid, svc, MetaModel, changeComment);
        }
    }
}
