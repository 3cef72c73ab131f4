/*
 * Revokes a grant by saving a StandardAsset for its oid with Grant.AssetState set to
 * GrantState.Revoked. SetState accepts any GrantState, and Execute always passes Revoked.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class RevokeGrant : BaseOperationExecutor {
        protected object SetState(GrantState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
            IAttributeDefinition assetState = meta.GetAttributeDefinition("Grant.AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, state);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(GrantState.Revoked, oid, svc, MetaModel, changeComment);
        }
    }
}
