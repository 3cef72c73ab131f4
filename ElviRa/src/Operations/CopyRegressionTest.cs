/*
 * Copies a regression test asset with a RegressionTestCopier, which first turns the caller's
 * arguments into replacement arguments for the copy.
 */
namespace ElviRa.Operations
{
    public class CopyRegressionTest : ElviRa.Meta.BaseOperationExecutor
    {
        private readonly AssetCopier _copier = new RegressionTestCopier();

        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            return _copier.CopyAsset(oid, _copier.GetReplacementArguments(oid, args), svc, MetaModel, changeComment);
        }
    }
}
