/*
 * Closes or reopens a build project by saving a new StandardAsset for the given oid with only
 * BuildProject.AssetState set. The two subclasses differ only in the TargetState they supply to
 * the shared Execute.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public abstract class BuildProjectAssetStateModifier : BaseOperationExecutor {
        protected abstract AssetState TargetState { get; }

        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("BuildProject.AssetState");
            Asset buildProject = new StandardAsset(oid);
            buildProject.SetCalculatedAttribute(assetState, TargetState);
            // Returns whatever svc.Save returns for this single-attribute asset, passing the
            // caller's change comment through unchanged.
            return svc.Save(buildProject, SaveReason.ExecuteOperation, changeComment);
        }
    }

    public class InactivateBuildProject : BuildProjectAssetStateModifier {
        protected override AssetState TargetState => AssetState.Closed;
    }

    public class ReactivateBuildProject : BuildProjectAssetStateModifier {
        protected override AssetState TargetState => AssetState.Active;
    }
}
