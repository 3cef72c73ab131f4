/*
 * Runs the sub-epic copy by passing the oid, services, meta model and change comment to a
 * SubEpicGenerator and returning its result.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Operations
{
    public class GenerateSubEpic : BaseOperationExecutor
    {
        private AssetCopier _copier = new SubEpicGenerator();

        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            return _copier.CopyAsset(oid, svc, MetaModel, changeComment);
        }
    }
}
