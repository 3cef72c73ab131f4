/*
 * Pages a suite's test sets, active ones first, then by timebox begin date and environment name,
 * with a total count. For each set, Each loads its non-dead tests and the non-dead statuses by
 * Order, marks a status invalid when its count on the set's scope path is zero, and attaches
 * per-status test counts.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence {
    public class TestSetsForSuite : PagedQuery<TestSet> {
    	private readonly string _testSuiteOid;
		private readonly int _start;
		private readonly int _size;
	
		public TestSetsForSuite(string testSuiteOid, int start, int size) {
			_testSuiteOid = testSuiteOid;
			_start = start;
			_size = size;
		}

        public override PagedResult<TestSet> Execute(IMappingBuilder mappingBuilder) {
            var result = mappingBuilder
			    .For<TestSet>()
				.Each(testset => {
					var status_totals_path = string.Format("SelectedInSchemes.Scopes[ID='{0}'].@Count", testset.ScopeOidToken);
					
					var tests = mappingBuilder
							    .For<PlanSummaryModelMapper.Test>()
								.WhereNotDead()
							    .Where("Parent:TestSet", testset.OidToken)
							    .Retrieve();

					var noneStatus = new TestStatus{
						                             OidToken = "NULL",
						                             Name = "(None)"
					                             };

					var statuses = mappingBuilder
								.For<TestStatus>()
								.WhereNotDead()
								.Map<double>(status_totals_path, (listValue,count) => listValue.IsInvalid = (count == 0))
								.OrderBy("Order")
								.Retrieve();

					//Place None status before creating graphic counts to get proper type
					statuses.Insert(0, noneStatus);
									
					foreach(var status in statuses) {
						// A closed or invalid status keeps its Count but adds it to the (None)
						// entry's GraphicCount; for example, three tests in a closed status leave
						// its GraphicCount untouched and raise (None) by three.
						status.Count = tests.Count(test => test.StatusOid == status.OidToken);
						if(status.IsInvalid || status.IsClosed) {
							noneStatus.GraphicCount += status.Count;
                        }
						else {
							status.GraphicCount = status.Count;
						}
					}
					
					testset.Statuses = statuses;
				})
				.Where("RegressionSuite", _testSuiteOid)
				.OrderBy("IsInactive", Order.Ascending)
				.OrderBy("Timebox.BeginDate", Order.Ascending)
				.OrderBy("Environment.Name")
				.Paging(_start, _size)
				.IncludeTotalCount()
				.RetrievePagedResult();
			
			return result;
    	}
    }
}
