/*
 * Inactivates or reactivates an environment; both concrete operations call the shared SetState
 * with their EnvironmentState value.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public abstract class EnvironmentOperation : BaseOperationExecutor {
        /// <summary>
        /// Saves a StandardAsset for oid carrying only Environment.AssetState, resolved through the
        /// meta model passed in, and returns the save result. Both callers pass the base class
        /// MetaModel.
        /// </summary>
        protected object SetState(EnvironmentState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
            IAttributeDefinition assetState = meta.GetAttributeDefinition("Environment.AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, state);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
    public class InactivateEnvironment : EnvironmentOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(EnvironmentState.Inactive, oid, svc, MetaModel, changeComment);
        }
    }
    public class ReactivateEnvironment : EnvironmentOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(EnvironmentState.Active, oid, svc, MetaModel, changeComment);
        }
    }
}
