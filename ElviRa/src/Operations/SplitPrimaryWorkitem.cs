/*
 * Splits a primary workitem through PrimaryWorkitemSplitter. The operation's args are ignored; a
 * fixed argument map with "skipStatus" set to false is passed instead.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Operations {
    public class SplitPrimaryWorkitem : BaseOperationExecutor {
        private readonly AssetCopier _copier = new PrimaryWorkitemSplitter();

        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
            var origArguments = new Dictionary<object, object> { { "skipStatus", false } };
            return _copier.CopyAsset(oid, origArguments, svc, MetaModel, changeComment);
        }
    }
}
