/*
 * Moves a project between Inactive and Active. Each Execute builds an unread StandardAsset from
 * the oid, sets Scope.AssetState as a calculated attribute and saves it with the ExecuteOperation
 * reason. It returns the save's result.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;
namespace ElviRa.Operations {
    /// <summary>
    /// Sets the project to Inactive with a state-only save.
    /// </summary>
    public class InactivateScope : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Scope.AssetState");
            Asset scope = new StandardAsset(oid);
            scope.SetCalculatedAttribute(assetState, ScopeState.Inactive);
            return svc.Save(scope, SaveReason.ExecuteOperation, changeComment);
        }
    }

    /// <summary>
    /// Sets the project back to Active.
    /// </summary>
    public class ReactivateScope : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Scope.AssetState");
            Asset scope = new StandardAsset(oid);
            // Active is written whatever the current state is; nothing checks that the project was
            // inactive before.
            scope.SetCalculatedAttribute(assetState, ScopeState.Active);
            return svc.Save(scope, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
