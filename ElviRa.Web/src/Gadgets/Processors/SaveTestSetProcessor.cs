/*
 * Saves test sets through the inherited flow and, when a new asset of the type targeted by the
 * copy operation was just saved, runs that operation on the saved oid with the same change
 * comment.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Web.Gadgets.Processors {
    public class SaveTestSetProcessor : SaveAssetsProcessor {
        private readonly IServices _services;
        private readonly IOperation _opCopyRelationsAndAT;
        public SaveTestSetProcessor(IServices services, IMetaModel metaModel) {
            _services = services;
            _opCopyRelationsAndAT = metaModel.GetOperation("TestSet.CopyRelationsAndAcceptanceTestsFromRegressionSuite");
        }

        protected override string PropertyName {
            get {
                return "SaveTestSet";
            }
        }

        /// <summary>
        /// The check is taken before base.ProcessSave runs, so it sees the asset as it was before
        /// saving; HasChanged is tested first, so a context without an asset never reaches
        /// IsNewAsset. As this override is also the save handler for "_new" children, new test sets
        /// created that way get the copy too.
        /// </summary>
        protected override bool ProcessSave(SaveContext context) {
            bool creatingNewAssetFromTemplate = context.HasChanged && context.IsNewAsset == true && context.AssetType == _opCopyRelationsAndAT.AssetType;
            if(base.ProcessSave(context)) {
                if (creatingNewAssetFromTemplate) {
                    _services.Execute(_opCopyRelationsAndAT, context.SavedOid, null, context.ChangeComment);
                }
                return true;
            }
            return false;
        }

    }
}
