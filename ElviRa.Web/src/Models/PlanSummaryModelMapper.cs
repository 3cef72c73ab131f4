/*
 * Loads a read-only regression plan summary and computes its test status breakdown. FindById maps
 * the plan's text attributes, live-only suite, test set and environment counts, flags and scope
 * into a PlanSummaryModel, and also loads deleted plans. It then attaches GetTestStatusSummary,
 * which counts the plan's live tests per status. Tests whose status is invalid for the plan's
 * scopes, or closed, are folded into a leading "(None)" entry for graphing. New, Save and Delete
 * throw.
 */
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Visibility;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    using PlanSummaryMappingBuilder = IMappingIntermediate<PlanSummaryModel>;

    public partial class PlanSummaryModelMapper : IMapper<PlanSummaryModel>
    {
        private readonly IMappingBuilder _mappingBuilder;

        public PlanSummaryModelMapper(IMappingBuilder mappingBuilder)
        {
            _mappingBuilder = mappingBuilder;
        }

        /// <summary>
        /// The summary is read only; plans are created and saved through the edit form and
        /// deleted through RegressionPlan.
        /// </summary>
        public PlanSummaryModel New(string oid)
        {
            throw new System.NotSupportedException();
        }

        public void Save(PlanSummaryModel entity)
        {
            throw new System.NotSupportedException();
        }

        public void Delete(string oid)
        {
            throw new System.NotSupportedException();
        }

        public PlanSummaryModel FindById(string oid)
        {
            // Name and Number also record the plan Oid as their SelfOid. The count paths skip
            // suites and test sets whose AssetState is Dead, and the environment count is distinct
            // across the remaining test sets.
            var regressionPlanSummary =
                _mappingBuilder.For<PlanSummaryModel>("RegressionPlan")
                .Map<string>("Name", (plan, name) =>
                    {
                        plan.Name.Value = name;
                        plan.Name.SelfOid = oid;
                    })
                .Map<string>("Number", (plan, number) =>
                {
                    plan.Number.Value = number;
                    plan.Number.SelfOid = oid;
                })
                .Map<string>("Description", (plan, description) => plan.Description.Value = description)
                .Map<string>("Owner.Name", (plan, owner) => plan.OwnerName.Value = owner)
                .Map<string>("Scope.Name", (plan, scope) => plan.ProjectName.Value = scope)
                .Map<string>("Reference", (plan, reference) => plan.Reference.Value = reference)
                .Map<int>("RegressionSuites[AssetState!='Dead'].@Count", (plan, suiteCount) => plan.SuiteCount.Value = suiteCount)
                .Map<int>("RegressionSuites[AssetState!='Dead'].TestSets[AssetState!='Dead'].@Count", (plan, testSetCount) => plan.TestSetCount.Value = testSetCount)
                .Map<int>("RegressionSuites[AssetState!='Dead'].TestSets[AssetState!='Dead'].Environment.@DistinctCount", (plan, environmentCount) => plan.EnvironmentCount.Value = environmentCount)
                .Map<bool>("IsReadOnly", (plan, isReadOnly) => plan.IsEditable = !isReadOnly)
                .Map<bool>("IsDeleted", (plan, isDeleted) => plan.IsDeleted = isDeleted)
                .Map<bool>("IsDeletable", (plan, isDeletable) => plan.IsDeletable = isDeletable)
                .Map<Oid>("Scope", (plan, scopeOid) => plan.Ambit = new ScopeAmbit(scopeOid))
                .ConsiderDeleted()
                .Retrieve(oid);

            // The status summary needs separate queries, so it is computed after the plan itself
            // is retrieved.
            regressionPlanSummary.TestStatusSummary = GetTestStatusSummary(oid);
            return regressionPlanSummary;
        }

        public TestStatusSummary GetTestStatusSummary(string regressionPlanOid)
        {
            // All non-dead tests whose parent test set belongs to a suite of this plan; only their
            // Status token is loaded.
            var tests =
                _mappingBuilder.For<Test>()
                    .WhereNotDead()
                    .Where("Parent:TestSet.RegressionSuite.RegressionPlan", regressionPlanOid)
                    .Retrieve();

            // Synthetic "(None)" entry with token "NULL". It collects the tests matching that
            // token and the graphic share of invalid or closed statuses.
            var notStatedStatus = new TestStatus
            {
                OidToken = "NULL",
                Name = "(None)",
            };

            // For each status, counts the plan entries with this ID found through the status's
            // selected schemes and their scopes. The plan token is inserted between the quotes as
            // given.
            var statusesInScope = $"SelectedInSchemes.Scopes.RegressionPlans[ID='{regressionPlanOid}'].@Count";

            var statuses = notStatedStatus.Concat(_mappingBuilder.For<TestStatus>()
                .WhereNotDead()
                .Map<double>(statusesInScope, (listValue, count) => listValue.IsInvalid = count == 0)
                .OrderBy("Order")
                .Retrieve());

            // "(None)" comes first, so its own GraphicCount is set from its Count before the
            // others add to it. For example, with None 1, a valid Passed 4, a closed Retired 2 and
            // an invalid Blocked 3, the GraphicCounts are None 6, Passed 4, and 0 for Retired and
            // Blocked.
            foreach (var status in statuses)
            {
                // Each status rescans the whole test list, so the cost grows with statuses times
                // tests. Count stays the true count even when the graphic share moves to None.
                status.Count = tests.Count(test => test.StatusOid == status.OidToken);
                if (status.IsInvalid || status.IsClosed) notStatedStatus.GraphicCount += status.Count;
                else status.GraphicCount = status.Count;
            }

            return new TestStatusSummary(statuses);
        }

        /// <summary>
        /// Minimal test projection used only to read each test's Status token.
        /// </summary>
        [AssetType("Test")]
        public class Test
        {
            [AttributeDefinition("Status")]
            public string StatusOid { get; set; }
        }
    }
}
