/*
 * Inactivates or reactivates a regression test; both concrete operations pass their
 * RegressionTestState value to the shared SetState in the abstract base.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public abstract class RegressionTestOperation : BaseOperationExecutor {
        /// <summary>
        /// Saves a StandardAsset for oid carrying only RegressionTest.AssetState, resolved through
        /// the meta model argument, under SaveReason.ExecuteOperation, and returns the save result.
        /// </summary>
        protected object SetState(RegressionTestState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
            IAttributeDefinition assetState = meta.GetAttributeDefinition("RegressionTest.AssetState");
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, state);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

    public class InactivateRegressionTest : RegressionTestOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(RegressionTestState.Inactive, oid, svc, MetaModel, changeComment);
        }
    }
    public class ReactivateRegressionTest : RegressionTestOperation {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return SetState(RegressionTestState.Active, oid, svc, MetaModel, changeComment);
        }
    }
}
