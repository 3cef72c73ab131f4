/*
 * Maps test set records for the shared DataMapper workflow, which calls Read for FindById and
 * Create when saving an entity that has no token. Read pulls seven attributes in one query,
 * including the timebox name through a path, and turns empty references into null tokens. Create
 * builds a new asset from the entity fields and turns each token into an Oid. The base class adds
 * custom fields and performs the final save.
 */
using System;

using ElviRa.Model;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using Extensions = ElviRa.Utility.Extensions;

namespace ElviRa.Web.Persistence {
    public class TestSetMapper : DataMapper<TestSet> {
        /// <summary>
        /// The same builder is also passed to the base class. It is kept here because the base
        /// class holds its own copy privately.
        /// </summary>
        private readonly IOidBuilder _oidBuilder;

        public TestSetMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever)
            : base(services, meta, oidBuilder, retriever) {
            _oidBuilder = oidBuilder;
        }

        /// <summary>
        /// Expects exactly one asset for the token. Timebox and Timebox.Name are read as part of
        /// the selection.
        /// </summary>
        protected override TestSet Read(string oidToken) {
            Oid oid = _oidBuilder.BuildOidWith(oidToken);

            var query = new Query2(oid){
                Selection = new AttributeSelection("Name,Description,RegressionSuite,Estimate,Scope,Timebox,Timebox.Name", oid.AssetType)
            };
            Asset testset = _retriever.Retrieve(query).GetOnlyAsset();

            // Estimate, Scope and Timebox are checked first: DB.Null gives a null Estimate, and
            // Oid.Null gives a null token. RegressionSuite, Name, Description and Timebox.Name go
            // through ToString without a check. For example, a test set with no timebox gets a
            // null TimeboxOidToken.
            var result = new TestSet{
                             OidToken = testset.Oid.Token, 
                             SuiteOidToken = testset.GetAttributeValue("RegressionSuite").ToString(), 
                             Name = testset.GetAttributeValue("Name").ToString(), 
                             Estimate = (testset.GetAttributeValue("Estimate") != DB.Null ? Convert.ToDouble(testset.GetAttributeValue("Estimate")) : null), 
                             Description = testset.GetAttributeValue("Description").ToString(), 
                             ScopeOidToken =  (Oid) testset.GetAttributeValue("Scope") == Oid.Null ? null : testset.GetAttributeValue("Scope").ToString(), 
                             TimeboxOidToken = (Oid)testset.GetAttributeValue("Timebox") == Oid.Null ? null : testset.GetAttributeValue("Timebox").ToString(),
                             TimeboxDisplayName = testset.GetAttributeValue("Timebox.Name").ToString()
                         }; 
            return result;
        }

        public override void Delete(string oid) {
            throw new NotImplementedException();
        }

        protected override Asset Update(TestSet entity) {
            throw new NotImplementedException();
        }

        protected override Asset Create(TestSet entity) {
            // Each value is set through the attribute definition looked up by name, so these names
            // must exist on the TestSet type.
            IAssetType source = _meta.GetAssetType("TestSet");
            var result = new StandardAsset(source);
            result.SetAttributeValue(source.GetAttributeDefinition("Name"), entity.Name);
            result.SetAttributeValue(source.GetAttributeDefinition("Description"),
                                     entity.Description);
            // A null Estimate is written as DB.Null, which clears the stored value; otherwise the
            // double is written.
            result.SetAttributeValue(source.GetAttributeDefinition("Estimate"),
                                    entity.Estimate == null ? DB.Null : entity.Estimate);
            // A null scope, timebox or suite token is passed to BuildOidWith as it stands.
            result.SetAttributeValue(source.GetAttributeDefinition("Scope"), _oidBuilder.BuildOidWith(entity.ScopeOidToken));
            result.SetAttributeValue(source.GetAttributeDefinition("Timebox"), _oidBuilder.BuildOidWith(entity.TimeboxOidToken));
            // The suite link comes from SuiteOidToken, the same field that Read fills from
            // RegressionSuite.
            result.SetAttributeValue(source.GetAttributeDefinition("RegressionSuite"), _oidBuilder.BuildOidWith(entity.SuiteOidToken));
            return result;
        }

        public override TestSet New(string oid) {
            throw new NotImplementedException();
        }
    }
}
