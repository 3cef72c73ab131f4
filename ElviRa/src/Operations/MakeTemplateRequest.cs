/*
 * Turns a request into a template by saving its oid with BaseAsset.AssetState set to
 * WorkitemState.Template. The state is reached through the base asset attribute rather than a
 * request-specific one.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class MakeTemplateRequest : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            var asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("BaseAsset.AssetState"), WorkitemState.Template);
            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }

}
