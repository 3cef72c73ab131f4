/*
 * Runs one named operation on many assets. It keeps only the oids whose asset type defines the
 * operation and collects each operation's validator attribute. It then loads all of those assets
 * in a single query on the first oid's root type so validity can be checked. Valid assets run the
 * operation with non-primary workitems first and primary workitems last. A failure on one asset
 * does not stop the others, and all failures are thrown together at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets.Processors {
    public class ExecuteMultiOperationProcessor : GadgetParameterConsumerProcessor {
        public override string PropertyName => "ExecuteMultiOperation";

        protected override void InternalProcess(GadgetParameters parms, object obj) {
            IDictionary dict = (IDictionary)obj;
            var name = (string)dict["Name"];

            var selection = new AttributeSelection();
            // The predicate both filters and has a side effect: each kept oid adds its operation's
            // validator attribute to the selection used by the query below.
            List<Oid> oids = new OidCollection((IEnumerable)dict["Oids"], Global.MetaModel).FindAll(oid => {
                IOperation operation;
                var foundOperation = oid.AssetType.TryGetOperation(name, out operation);
                if (foundOperation) {
                    selection.Add(operation.ValidatorAttribute);
                }
                return foundOperation;
            });

            if(oids.Count > 0) {
                // The query is built on the first oid's root asset type, and every kept oid is
                // included by ID.
                IAssetType rootType = oids[0].AssetType.Root;
                var query = new Query2(rootType) {Selection = selection};
                query.Filter.Include(rootType.IDAttribute, oids);
                AssetList allAssets = Global.Services.Retrieve(query).Assets;
                // Assets whose operation is not valid are dropped here and are not executed.
                OidCollection primaryWorkitemsLastOnList = GetPrimaryWorkitemsLast(allAssets, name);

                var exceptions = new List<Exception>();
                primaryWorkitemsLastOnList.ForEach(oid => {
                    try {
                        ExecuteOperation(oid, name);
                    } catch(Exception e) {
                        exceptions.Add(e);
                    }
                });

                // Data is marked changed before any collected exceptions are thrown, so a partial
                // success still counts as a change. For example, three assets with one failure
                // leave two executed, then a MultipleException holds the one error.
                ChangeMarker.MarkDataChanged(parms);

                if(exceptions.Count > 0) {
                    throw new MultipleException(exceptions);
                }
            }
        }

        private OidCollection GetPrimaryWorkitemsLast(AssetList allAssets, string operationName) {
            IAssetType primaryWorkitemType = Global.MetaModel.GetAssetType("PrimaryWorkitem");
            // Both lists keep the order of the retrieved assets. Assets that are not primary
            // workitems are added to the result first.
            IEnumerable<Asset> all = allAssets.Where(asset => !asset.AssetType.Is(primaryWorkitemType) && asset.IsOperationValid(asset.AssetType.GetOperation(operationName)));
            IEnumerable<Asset> master = allAssets.Where(asset => asset.AssetType.Is(primaryWorkitemType) && asset.IsOperationValid(asset.AssetType.GetOperation(operationName)));
            var result = new OidCollection();

            result.AddRange(all.Select(a => a.Oid));
            result.AddRange(master.Select(a => a.Oid));
            return result;
        }

        /// <summary>
        /// The parameter holds a single operation name, which is looked up again on the oid's own
        /// asset type.
        /// </summary>
        private void ExecuteOperation(Oid oid, string operationNames) {
            oid.AssetType.GetOperation(operationNames).Execute(oid, Global.Services, null);
        }
    }
}
