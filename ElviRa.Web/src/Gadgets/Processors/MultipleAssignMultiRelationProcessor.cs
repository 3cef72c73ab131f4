/*
 * Adds the same set of source assets to a multi-value relation on several target assets. The
 * request gives the attribute name, target tokens and source tokens. Targets decide one asset
 * type, Epic if any target is an Epic and otherwise PrimaryWorkitem, and both targets and sources
 * are narrowed to that type. Only targets that are not read-only are loaded and changed, and each
 * is saved on its own with its own save call.
 */
using System.Collections;
using System.Linq;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets.Processors {
    public class MultipleAssignMultiRelationProcessor : GadgetParameterConsumerProcessor {
        private readonly IFactory<string, Oid> _oidFactory;
        private readonly IServices _services;
        private readonly IAssetType PrimaryWorkitemAssetType;
        private readonly IAssetType EpicAssetType;

        public MultipleAssignMultiRelationProcessor(IServices services, IFactory<string, Oid> oidFactory, IMetaModel meta) {
            _services = services;
            _oidFactory = oidFactory;
            PrimaryWorkitemAssetType = meta.GetAssetType("PrimaryWorkitem");
            EpicAssetType = meta.GetAssetType("Epic");
        }

        public override string PropertyName {
            get { return "AssignMultiRelation"; }
        }

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            var hash = (IDictionary)obj;

            var attribute = (string)hash["Attribute"];

            var targetOids = ((ArrayList)hash["Targets"]).Cast<string>().Select(target => _oidFactory.CreateFor(target)).ToList();
            // Example: an Epic and a non-Epic target select Epic, and the non-Epic target is
            // dropped on the next line.
            var targetAssetType = targetOids.Exists(oid => oid.AssetType.Is(EpicAssetType)) ? EpicAssetType : PrimaryWorkitemAssetType;
            targetOids = targetOids.Where(oid => oid.AssetType.Is(targetAssetType)).ToList();


            var targetAssetsQ = new Query2(targetAssetType);
            // Read-only targets are left out by the query itself, so they are neither changed nor
            // reported.
            targetAssetsQ.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False'", targetAssetType);
            targetAssetsQ.FilterContext.Add("$TargetAssets", targetOids);
            var targetAssets = _services.Retrieve(targetAssetsQ).Assets;


            var sources = ((ArrayList) hash["Sources"]).Cast<string>().Select(target => _oidFactory.CreateFor(target)).Where(oid => oid.AssetType.Is(targetAssetType)).ToList();

            foreach (var asset in targetAssets) {
                foreach (var source in sources)
                    asset.AddAttributeValue(attribute, source);

                _services.Save(asset, "Assigned");
            }
        }
    }
}
