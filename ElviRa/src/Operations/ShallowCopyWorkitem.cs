/*
 * Copies a workitem with a plain WorkitemCopier under SaveReason.CopyWorkitem, unlike the deep
 * copier used by CopyWorkitem, passing the replacement arguments that the copier derives from
 * args.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Operations {
    public class ShallowCopyWorkitem : BaseOperationExecutor {
        private AssetCopier _copier = new WorkitemCopier(Services.SaveReason.CopyWorkitem);

        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return _copier.CopyAsset(oid, _copier.GetReplacementArguments(oid, args), svc, MetaModel, changeComment);
        }
    }
}
