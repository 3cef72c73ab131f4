/*
 * Copies an issue by passing its oid, together with the replacement arguments that IssueCopier
 * derives from args, to IssueCopier.CopyAsset and returning that call's result.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Operations {
    public class CopyIssue : BaseOperationExecutor {
        private AssetCopier _copier = new IssueCopier();

        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return _copier.CopyAsset(oid, _copier.GetReplacementArguments(oid, args), svc, MetaModel, changeComment);
        }
    }
}
