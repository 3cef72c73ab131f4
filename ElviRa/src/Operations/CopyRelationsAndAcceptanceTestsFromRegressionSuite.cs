/*
 * Copies a test set's regression suite content onto the test set itself. Execute first copies the
 * suite's links and attachments into one save batch, each as a new asset that points at the test
 * set. It then reads the suite's open regression tests and turns each into a Test under the test
 * set, saving them in batches of at most 100. Each copier reads its source values from one
 * retrieval, whose attribute selection must name every attribute the copier reads, so the two
 * lists must change together.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;

namespace ElviRa.Operations
{
    public class CopyRelationsAndAcceptanceTestsFromRegressionSuite : BaseOperationExecutor
    {
        public override bool IsTransactional { get { return true; } }

        /// <summary>
        /// Asset types are looked up from the meta model on every access rather than cached.
        /// </summary>
        private IAssetType LinkType
        {
            get
            {
                return MetaModel.GetAssetType("Link");
            }
        }

        private IAssetType AttachmentType
        {
            get
            {
                return MetaModel.GetAssetType("Attachment");
            }
        }

        public override object Execute(Oid testSetOid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            // Relations are copied before the acceptance tests, and each step executes its own
            // save batches.
            CopyRelationsFromRegressionSuite(testSetOid, svc, changeComment);
            CopyAcceptanceTestsFromRegressionSuite(testSetOid, svc, changeComment);
            return null;
        }

        private void CopyRelationsFromRegressionSuite(Oid testSetOid, IServices svc, string changeComment)
        {
            var suite = GetRegressionSuiteRelations(testSetOid, svc);

            // One batch holds every new link and attachment; nothing is saved until Execute runs
            // after both loops.
            var batchSave = svc.SaveBatch(SaveReason.ExecuteOperation, changeComment);

            foreach(var link in suite.GetRelatedAssets("Links"))
            {
                var newLink = CopyLinkToTestSet(testSetOid, link, svc);
                batchSave.SaveAsset(newLink);
            }

            foreach(var attachment in suite.GetRelatedAssets("Attachments"))
            {
                var newAttachment = CopyAttachmentToTestSet(testSetOid, attachment, svc);
                batchSave.SaveAsset(newAttachment);
            }

            batchSave.Execute();
        }

        private Asset GetRegressionSuiteRelations(Oid testSetOid, IServices svc)
        {
            // The attribute comes from the test set oid's own asset type, so that type must define
            // RegressionSuite.
            var suiteAttribute = testSetOid.AssetType.GetAttributeDefinition("RegressionSuite");
            
            // The result is used below as the suite asset itself, whose Links and Attachments are
            // filled by the two sub-selects.
            var q = new Query2(testSetOid, suiteAttribute, false);

            var linksAttribute = MetaModel.GetAttributeDefinition("RegressionSuite.Links");
            var linksQuery = q.SubSelect(linksAttribute);
            // These names are exactly the attributes CopyLinkToTestSet reads; add a name here when
            // copying another attribute.
            linksQuery.Selection = new AttributeSelection("Name,URL,OnMenu,Category", LinkType);

            var attachmentsAttribute = MetaModel.GetAttributeDefinition("RegressionSuite.Attachments");
            var attachmentsQuery = q.SubSelect(attachmentsAttribute);
            // These likewise match what CopyAttachmentToTestSet reads, including Content.
            attachmentsQuery.Selection = new AttributeSelection("Name,Description,Filename,ContentType,Content,Category", AttachmentType);

            var result = svc.Retrieve(q);

            return result.GetOnlyAsset();
        }

        /// <summary>
        /// Builds an unsaved Link whose Asset is the test set; the other values are taken over
        /// unchanged from the suite link.
        /// </summary>
        private Asset CopyLinkToTestSet(Oid testSetOid, Asset suiteLink, IServices services)
        {
            var newLink = services.GetNewAsset(LinkType, null);

            newLink.SetAttributeValue("Asset", testSetOid);
            newLink.SetAttributeValue("Name", suiteLink.GetAttributeValue("Name"));
            newLink.SetAttributeValue("URL", suiteLink.GetAttributeValue("URL"));
            newLink.SetAttributeValue("OnMenu", suiteLink.GetAttributeValue("OnMenu"));
            newLink.SetAttributeValue("Category", suiteLink.GetAttributeValue("Category"));

            return newLink;
        }

        /// <summary>
        /// Builds an unsaved Attachment owned by the test set, copying name, description, file
        /// name, content type, content and category.
        /// </summary>
        private Asset CopyAttachmentToTestSet(Oid testSetOid, Asset suiteAttachment, IServices services)
        {
            var newAttachment = services.GetNewAsset(AttachmentType, null);

            newAttachment.SetAttributeValue("Asset", testSetOid);
            newAttachment.SetAttributeValue("Name", suiteAttachment.GetAttributeValue("Name"));
            newAttachment.SetAttributeValue("Description", suiteAttachment.GetAttributeValue("Description"));
            newAttachment.SetAttributeValue("Filename", suiteAttachment.GetAttributeValue("Filename"));
            newAttachment.SetAttributeValue("ContentType", suiteAttachment.GetAttributeValue("ContentType"));
            newAttachment.SetAttributeValue("Content", suiteAttachment.GetAttributeValue("Content"));
            newAttachment.SetAttributeValue("Category", suiteAttachment.GetAttributeValue("Category"));

            return newAttachment;
        }

        private void CopyAcceptanceTestsFromRegressionSuite(Oid testSetOid, IServices svc, string changeComment)
        {
            List<Asset> regressionTests;

            // Works through the list 100 at a time: each pass handles the first 100 and the step
            // drops them. So 250 tests give batches of 100, 100 and 50, and an empty list runs no
            // batch.
            for(regressionTests = GetRegressionTests(testSetOid, svc).ToList(); regressionTests.Any();
                regressionTests = regressionTests.Skip(100).ToList())
            {
                var testsBatch = regressionTests.Take(100);

                // Each page gets a fresh batch, which is executed before the next page is built.
                var batch = svc.SaveBatch(SaveReason.ExecuteOperation, changeComment);

                testsBatch.ForEach(regressionTest => { var acceptanceTest = CopyToAcceptanceTest(testSetOid, regressionTest, svc); batch.SaveAsset(acceptanceTest); });

                batch.Execute();
            }
        }

        private AssetList GetRegressionTests(Oid testSetOid, IServices services)
        {
            // The path runs through the test set's RegressionSuite to that suite's
            // RegressionTests.
            var testAttribute = testSetOid.AssetType.GetAttributeDefinition("RegressionSuite.RegressionTests");
            var assetType = MetaModel.GetAssetType("RegressionTest");

            // Ordering ascending by the type's default order attribute fixes the order in which
            // acceptance tests are created.
            var query = new Query2(testSetOid, testAttribute, false)
            {
                Selection = new AttributeSelection("Name,Description,Reference,Category,Setup,Inputs,Steps,ExpectedResults,Links,Attachments", assetType),
                OrderBy = new OrderBy(assetType.DefaultOrderByAttribute, Order.Ascending)
            };

            // Closed regression tests are left out and are never copied.
            query.Filter.Exclude(assetType.GetAttributeDefinition("AssetState"), AssetState.Closed);

            var result = services.Retrieve(query);

            return result.Assets;
        }

        /// <summary>
        /// Creates an unsaved Test whose Parent is the test set and whose text fields match the
        /// regression test; GeneratedFrom records the source test's oid.
        /// </summary>
        private Asset CopyToAcceptanceTest(Oid testSet, Asset regressionTestAsset, IServices services)
        {
            var testAssetType = MetaModel.GetAssetType("Test");

            var testAsset = services.GetNewAsset(testAssetType, null);

            testAsset.SetAttributeValue("Parent", testSet);
            testAsset.SetAttributeValue("Name", regressionTestAsset.GetAttributeValue("Name"));
            testAsset.SetAttributeValue("Description", regressionTestAsset.GetAttributeValue("Description"));
            testAsset.SetAttributeValue("Reference", regressionTestAsset.GetAttributeValue("Reference"));
            testAsset.SetAttributeValue("Category", regressionTestAsset.GetAttributeValue("Category"));
            testAsset.SetAttributeValue("Setup", regressionTestAsset.GetAttributeValue("Setup"));
            testAsset.SetAttributeValue("Inputs", regressionTestAsset.GetAttributeValue("Inputs"));
            testAsset.SetAttributeValue("Steps", regressionTestAsset.GetAttributeValue("Steps"));
            testAsset.SetAttributeValue("ExpectedResults", regressionTestAsset.GetAttributeValue("ExpectedResults"));
            testAsset.SetAttributeValue("GeneratedFrom", regressionTestAsset.Oid);

            return testAsset;
        }
    }
}
