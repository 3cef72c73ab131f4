/*
 * Revokes an application by saving a StandardAsset for the oid whose AssetState is set, as a
 * calculated attribute, to ApplicationState.Revoked.
 */
using ElviRa.Meta;

namespace ElviRa.Operations
{
    public class RevokeApplication : BaseOperationExecutor
    {
        /// <summary>
        /// SetState accepts any ApplicationState, but Execute always passes Revoked; the save
        /// result goes back to the caller.
        /// </summary>
        protected object SetState(ApplicationState state, Oid oid, IServices svc, IMetaModel meta, string changeComment)
        {
            IAttributeDefinition stateindex = meta.GetAttributeDefinition("Application.AssetState");

            Asset assetToRevoke = new StandardAsset(oid);
            assetToRevoke.SetCalculatedAttribute(stateindex, state);
            return svc.Save(assetToRevoke, Services.SaveReason.ExecuteOperation, changeComment);
        }

        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            return SetState(ApplicationState.Revoked, oid, svc, MetaModel, changeComment);
        }
    }
}
