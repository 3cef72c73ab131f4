/*
 * Runs the sub-story copy by passing the oid, services, meta model and change comment to a
 * SubStoryGenerator and returning its result.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Operations
{
    public class GenerateSubStory : BaseOperationExecutor
    {
        private AssetCopier _copier = new SubStoryGenerator();

        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            return _copier.CopyAsset(oid, svc, MetaModel, changeComment);
        }
    }
}
