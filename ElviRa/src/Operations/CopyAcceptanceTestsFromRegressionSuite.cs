/*
 * Turns each open regression test of a regression suite into a new Test asset whose Parent is the
 * suite oid. Execute fetches the tests through GetRegressionTests, maps each one through
 * CopyToAcceptanceTest, and saves them in batches of 100, each batch with its own batch saver. The
 * class carries an Obsolete attribute that names
 * CopyRelationsAndAcceptanceTestsFromRegressionSuite as its replacement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using static ElviRa.Services;

namespace ElviRa.Operations {
    [Obsolete("Deprecated: Use CopyRelationsAndAcceptanceTestsFromRegressionSuite instead")]
    public class CopyAcceptanceTestsFromRegressionSuite: BaseOperationExecutor {
        /// <summary>
        /// Builds an unsaved Test asset under the suite, copies eight attributes by name from the
        /// regression test, and records the source oid in GeneratedFrom; the caller is responsible
        /// for saving it.
        /// </summary>
        private Asset CopyToAcceptanceTest(Oid testSet, Asset regressionTestAsset, IServices services) {
            IAssetType testType = MetaModel.GetAssetType("Test");
            Asset acceptanceTest = services.GetNewAsset(testType, null);
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Parent"), testSet);
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Name"), 
                regressionTestAsset.GetAttributeValue("Name"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Description"), 
                regressionTestAsset.GetAttributeValue("Description"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Reference"), 
                regressionTestAsset.GetAttributeValue("Reference"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Category"), 
                regressionTestAsset.GetAttributeValue("Category"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Setup"), 
                regressionTestAsset.GetAttributeValue("Setup"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Inputs"), 
                regressionTestAsset.GetAttributeValue("Inputs"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("Steps"), 
                regressionTestAsset.GetAttributeValue("Steps"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("ExpectedResults"), 
                regressionTestAsset.GetAttributeValue("ExpectedResults"));
            acceptanceTest.SetAttributeValue(testType.GetAttributeDefinition("GeneratedFrom"), 
                regressionTestAsset.Oid);
            return acceptanceTest;
        }

        public override bool IsTransactional => true;

        /// <summary>
        /// Queries the suite's RegressionSuite.RegressionTests relation, leaving out tests whose
        /// AssetState is Closed and sorting by the RegressionTest type's default order attribute,
        /// so the copies are created in that order.
        /// </summary>
        private AssetList GetRegressionTests(Oid testSetOid, IServices services) {
            IAttributeDefinition childrenDefinition = 
                testSetOid.AssetType.GetAttributeDefinition("RegressionSuite.RegressionTests");
            IAssetType regressionTestType = MetaModel.GetAssetType("RegressionTest");
            IQuery2 query = new Query2(testSetOid, childrenDefinition, false){
                Selection = new AttributeSelection(
                    "Name,Description,Reference,Category,Setup,Inputs,Steps,ExpectedResults,Links,Attachments", 
                    regressionTestType),
                OrderBy = new OrderBy(regressionTestType.DefaultOrderByAttribute, Order.Ascending)
            };
            query.Filter.Exclude(regressionTestType.GetAttributeDefinition("AssetState"), AssetState.Closed);
            var result = services.Retrieve(query);
            return result.Assets;
        }

        /// <summary>
        /// Returns the suite oid rather than the new tests. An empty suite skips the loop and saves
        /// nothing.
        /// </summary>
        public override object Execute(Oid testSetOid, IDictionary args, IServices svc, string changeComment) {
            List<Asset> assetList = GetRegressionTests(testSetOid, svc).ToList();
            // Example: 250 tests produce batches of 100, 100 and 50, each one a separate SaveBatch
            // ending in its own saver.Execute call, for three calls in all.
            while (assetList.Any()) {
                IEnumerable<Asset> batch = assetList.Take(100);
                Services.IBatchSave saver = svc.SaveBatch(SaveReason.ExecuteOperation, changeComment);
                batch.ForEach((regressionTest) => {
                    Asset acceptanceTest = CopyToAcceptanceTest(testSetOid, regressionTest, svc);
                    saver.SaveAsset(acceptanceTest);
                });
                
                saver.Execute();
                // Drops the tests already copied; the loop ends once the list is empty.
                assetList = assetList.Skip(100).ToList();
            }
            return testSetOid;
        }
    }
}
