/*
 * Copies a workitem with WorkitemDeepCopier, passing the oid and the replacement arguments that
 * the copier derives from args, and returns the copier's result.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Operations {
    public class CopyWorkitem:BaseOperationExecutor {
        private AssetCopier _copier = new WorkitemDeepCopier();
        
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return _copier.CopyAsset(oid, _copier.GetReplacementArguments(oid, args), svc, MetaModel, changeComment);
        }
    }
}
