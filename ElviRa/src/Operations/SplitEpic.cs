/*
 * Splits an epic by copying it with EpicSplitter, using a fresh argument dictionary whose
 * skipStatus entry is false; the caller's args are not passed on.
 */
using System.Collections.Generic;

namespace ElviRa.Operations
{
    public class SplitEpic : ElviRa.Meta.BaseOperationExecutor
    {
        private readonly EpicSplitter _splitter = new EpicSplitter();

        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            const string skipStatus = "skipStatus";
            Dictionary<object, object> internalArgs = new Dictionary<object, object>();
            internalArgs.Add(skipStatus, false);

            return _splitter.CopyAsset(oid, internalArgs, svc, MetaModel, changeComment);
        }
    }
}
