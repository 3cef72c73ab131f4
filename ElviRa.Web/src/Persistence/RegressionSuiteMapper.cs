/*
 * Data mapper for regression suites, built on the DataMapper base, which supplies the services,
 * meta model and retriever used here. Read loads one suite, including a deleted one, with counts
 * of live test sets and of their distinct environments, then builds a per-status test summary.
 * Update compares the entity with the stored state and writes only changed single-value
 * attributes, plus additions and removals on RegressionTests. Create writes the initial fields and
 * the owning plan. New prepares an unsaved suite with empty custom attribute slots and the plan's
 * scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
    public class RegressionSuiteMapper : DataMapper<RegressionSuite>
    {
        private readonly IMappingBuilder _mappingBuilder;
        private readonly IOidBuilder _oidBuilder;

        public RegressionSuiteMapper(IServices services, IMetaModel meta, IMappingBuilder mappingBuilder, IOidBuilder oidBuilder, IRetrieveData retriever)
            : base(services, meta, oidBuilder, retriever)
        {
            _mappingBuilder = mappingBuilder;
            _oidBuilder = oidBuilder;
        }

        protected override RegressionSuite Read(string oidToken)
        {
            //reads the regressionSuite asset model from the database
            var oid = _oidBuilder.BuildOidWith(oidToken);

            // The filtered @Count counts test sets whose AssetState is not Dead. The
            // @DistinctCount counts distinct environments among those same test sets.
            var query = new Query2(oid){Selection = new AttributeSelection("Number,Name,Description,RegressionPlan,RegressionPlan.Scope,Estimate,Reference,Owner,Owner.Name,RegressionTests,IsReadOnly,IsDeleted,TestSets[AssetState!='Dead'].@Count,TestSets[AssetState!='Dead'].Environment.@DistinctCount", oid.AssetType), ConsiderDeleted = true};


            //converts the asset model to our RegressionSuite model
            var asset = _retriever.Retrieve(query).GetOnlyAsset();
            // Estimate becomes null when the stored value is DB.Null, and the owner token becomes
            // null when Owner equals Oid.Null. The two counts arrive as double and are narrowed to
            // int.
            var rs = new RegressionSuite
            {
                OidToken = asset.Oid.Token,
                PlanOidToken = asset.GetAttributeValue("RegressionPlan").ToString(),
                PlanScopeOidToken = asset.GetAttributeValue("RegressionPlan.Scope").ToString(),
                PlanScopeOid = (Oid)asset.GetAttributeValue("RegressionPlan.Scope"),
                Name = asset.GetAttributeValue("Name").ToString(),
                Number = asset.GetAttributeValue("Number").ToString(),
                Estimate = asset.GetAttributeValue("Estimate") != DB.Null ? Convert.ToDecimal(asset.GetAttributeValue("Estimate")) : null,
                Reference = asset.GetAttributeValue("Reference").ToString(),
                OwnerOidToken = (Oid)asset.GetAttributeValue("Owner") == Oid.Null ? null : asset.GetAttributeValue("Owner").ToString(),
                OwnerDisplayName = asset.GetAttributeValue("Owner.Name").ToString(),
                Description = asset.GetAttributeValue("Description").ToString(),
                RegressionTests = asset.GetAttribute("RegressionTests").Values.Cast<Oid>().Select(t => t.Token).ToList(),
                IsReadOnly = (bool) asset.GetAttributeValue("IsReadOnly"),
                IsDeleted = (bool) asset.GetAttributeValue("IsDeleted"),
                TestSetCount = (int)(double)asset.GetAttributeValue("TestSets[AssetState!='Dead'].@Count"),
                EnvironmentCount = (int)(double)asset.GetAttributeValue("TestSets[AssetState!='Dead'].Environment.@DistinctCount")
            };

            // Building the summary runs further queries, so each read costs more than one
            // retrieval.
            rs.TestStatusSummary = GetTestStatusSummary(oidToken);

            return rs;
        }

        /// <summary>
        /// Counts the suite's live tests per test status. A synthetic (None) status with token NULL
        /// is placed first, followed by the live statuses in Order. A status is flagged invalid
        /// when its count path is zero. Tests whose status is invalid or closed are added into
        /// (None)'s GraphicCount, while the other statuses keep their own Count as GraphicCount.
        /// Because (None) comes first, its own count is assigned before the others add to it,
        /// provided its flags are false. Example: 2 tests with NULL, 3 with an open valid status
        /// and 1 with a closed status give (None) a GraphicCount of 2+1=3, and the open status 3.
        /// </summary>
        public TestStatusSummary GetTestStatusSummary(string oidToken)
        {
            var mapping = _mappingBuilder.For<Test>().WhereNotDead().Where("Parent:TestSet.RegressionSuite", oidToken);

            var tests = mapping.Retrieve();

            var countTable = string.Format(
                "SelectedInSchemes.Scopes.RegressionPlans.RegressionSuites[ID='{0}'].@Count",
                oidToken);

            var none = new TestStatus
            {
                OidToken = "NULL",
                Name = "(None)",
            };

            var statuses = none.Concat(_mappingBuilder.For<TestStatus>().WhereNotDead()
                                        .Map<double>(countTable, (listValue, count) =>
                                        {
                                            // A zero count means this status is not selected in
                                            // any scheme that reaches this suite through its
                                            // scopes, plans and suites.
                                            listValue.IsInvalid = count == 0.0D;
                                        })
                                        .OrderBy("Order").Retrieve());

            foreach (var status in statuses)
            {
                // Each test's status oid token is compared with the status token. The tests are
                // counted in memory, once per status.
                status.Count = tests.Count(test => test.StatusOid == status.OidToken);

                if (status.IsInvalid || status.IsClosed)
                {
                    none.GraphicCount += status.Count;
                }
                else
                {
                    status.GraphicCount = status.Count;
                }
            }
            return new TestStatusSummary(statuses);
        }

        public override void Delete(string oid)
        {
            // Deletion runs the meta model's RegressionSuite.Delete operation on the suite oid.
            _services.Execute(_meta.GetOperation("RegressionSuite.Delete"), Oid.FromToken(oid, _meta), null, "delete");
        }

        protected override Asset Update(RegressionSuite entity)
        {
            var asset = new StandardAsset(_oidBuilder.BuildOidWith(entity.OidToken));
            // FindById supplies the stored state that every field below is compared against.
            var current = FindById(entity.OidToken);

            var assetType = _meta.GetAssetType("RegressionSuite");
            if (current.Name != entity.Name)
            {
                asset.SetAttributeValue(assetType.GetAttributeDefinition("Name"), entity.Name);
            }

            if (current.Description != entity.Description)
            {
                asset.SetAttributeValue(assetType.GetAttributeDefinition("Description"), entity.Description);
            }

            if(current.Estimate != entity.Estimate)
            {
                asset.SetAttributeValue(assetType.GetAttributeDefinition("Estimate"), entity.Estimate);
            }
            
            if (current.Reference != entity.Reference)
            {
                asset.SetAttributeValue(assetType.GetAttributeDefinition("Reference"), entity.Reference);
            }
            
            // A changed owner token is turned into an oid through the oid builder before it is
            // set.
            if (current.OwnerOidToken != entity.OwnerOidToken)
            {
                var ownerOid = _oidBuilder.BuildOidWith(entity.OwnerOidToken);
                asset.SetAttributeValue(assetType.GetAttributeDefinition("Owner"), ownerOid);
            }

            // A null list leaves the relation untouched. An empty list removes every current test.
            if(entity.RegressionTests != null)
            {
                UpdateRegressionTestsMVR(entity.RegressionTests, current.RegressionTests, asset);
            }
            

            return asset;
        }

        private void UpdateRegressionTestsMVR(IEnumerable<string> newOidTokens, IEnumerable<string> OldOidTokens, Asset asset)
        {
            // Additions and removals are worked out separately. Tokens only in the new list are
            // added, tokens only in the old list are removed, and shared tokens are left alone.
            // Example: old {A,B} and new {B,C} add C and remove A.
            AddTests(newOidTokens, OldOidTokens, asset);
            RemoveTests(newOidTokens, OldOidTokens, asset);
        }

        private void AddTests(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            var multiValuedRelationDef = asset.AssetType.GetAttributeDefinition("RegressionTests");
            foreach(var oidToken in newOidTokens)
            {
                // Contains on an IEnumerable scans linearly, so this comparison grows with the
                // product of the two list sizes.
                if(!oldOidTokens.Contains(oidToken))
                {
                    asset.AddAttributeValue(multiValuedRelationDef, oidToken);
                }
            }
        }

        private void RemoveTests(IEnumerable<string> newOidTokens, IEnumerable<string> oldOidTokens, Asset asset)
        {
            var multiValuedRelationDef = asset.AssetType.GetAttributeDefinition("RegressionTests");

            foreach (var oidToken in oldOidTokens)
            {
                if(!newOidTokens.Contains(oidToken))
                {
                    asset.RemoveAttributeValue(multiValuedRelationDef, oidToken);
                }
            }
        }

        protected override Asset Create(RegressionSuite entity)
        {
            var assetType = _meta.GetAssetType("RegressionSuite");
            var asset = new StandardAsset(assetType);
            
            asset.SetAttributeValue(assetType.GetAttributeDefinition("Name"), entity.Name);
            asset.SetAttributeValue(assetType.GetAttributeDefinition("Description"), entity.Description);
            asset.SetAttributeValue(assetType.GetAttributeDefinition("Reference"), entity.Reference);
            asset.SetAttributeValue(assetType.GetAttributeDefinition("Estimate"), entity.Estimate);

            // The owner and plan tokens both go through the oid builder before they are set as
            // relations.
            var ownerOid = _oidBuilder.BuildOidWith(entity.OwnerOidToken);
            asset.SetAttributeValue(assetType.GetAttributeDefinition("Owner"), ownerOid);

            //Set the RegressionPlan!
            asset.SetAttributeValue(assetType.GetAttributeDefinition("RegressionPlan"), _oidBuilder.BuildOidWith(entity.PlanOidToken));

            return asset;

        }

        /// <summary>
        /// Every non-canned attribute definition of the suite's asset type gets an empty-string
        /// entry in Custom, keyed by its token. The plan is then read, including if deleted, so its
        /// Scope can be copied onto the new suite. Nothing is saved here.
        /// </summary>
        public override RegressionSuite New(string planoidtoken)
        {
            var rs = new RegressionSuite();

            //grab all the extendable attribute for the RegressionSuite type and add them to the extendable dictionary

            var assetType = _meta.GetAssetType(rs.GetAssetToken());
            var definitions = assetType.GetAllAttributeDefinitions();
            var extendableDefinitions = definitions.Where(a => !a.IsCanned);
            extendableDefinitions.ForEach(a => rs.Custom.Add(a.Token, string.Empty));

            rs.PlanOidToken = planoidtoken;

            //match up this RegressionSuite with the Scope of the plan that was passed in
            var planOid = Oid.FromToken(planoidtoken, _meta);
            var query = new Query2(planOid) { Selection = new AttributeSelection("Scope", planOid.AssetType), ConsiderDeleted = true };

            var asset = _retriever.Retrieve(query).GetOnlyAsset();
            rs.PlanScopeOid = (Oid)asset.GetAttributeValue(planOid.AssetType.GetAttributeDefinition("Scope"));

            return rs;
        }


        /// <summary>
        /// Minimal mapping target for GetTestStatusSummary. Only the Status attribute is mapped,
        /// held as a string.
        /// </summary>
        [AssetType("Test")]
        private class Test
        {
            [AttributeDefinition("Status")]
            public string StatusOid { get; set; }
        }
    }

}
