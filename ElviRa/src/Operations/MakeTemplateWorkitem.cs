/*
 * Turns a workitem into a template by saving a StandardAsset for its oid with Workitem.AssetState
 * set to WorkitemState.Template, and returns the save result.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class MakeTemplateWorkitem : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            Asset asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Workitem.AssetState"), WorkitemState.Template);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
