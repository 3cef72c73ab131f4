/*
 * Copies a request by passing its oid, together with the replacement arguments that RequestCopier
 * derives from args, to RequestCopier.CopyAsset and returning that call's result.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Operations {
    public class CopyRequest:BaseOperationExecutor {
        private AssetCopier _copier = new RequestCopier();
        
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            return _copier.CopyAsset(oid, _copier.GetReplacementArguments(oid, args), svc, MetaModel, changeComment);
        }
    }
}
