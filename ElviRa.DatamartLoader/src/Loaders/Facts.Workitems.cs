/*
 * Declares the PrimaryWorkitem, Task and Test daily fact specifications that the Workitem loader
 * merges into Fact.Workitem. Each one keys its rows on the date and WorkitemKey, maps slices and
 * measures from source table columns, and gets its Done measure from a DoneUpdate given the
 * specification itself. PrimaryWorkitem also carries TotalDetailEstimate and TotalToDo, which
 * TotalToDoUpdate fills by adding the same date's Task and Test figures to each workitem's own.
 * Task and Test point back to their parent through PrimaryWorkitemKey, the key the combination
 * joins on.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders {
	public static partial class Fact {
		/// <summary>
		/// Daily fact for primary workitems; story, defect and test set columns come from optional
		/// tables, so they may be absent.
		/// </summary>
		public class PrimaryWorkitem : FactSpecification {
			public PrimaryWorkitem(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				FactName = "PrimaryWorkitem";
				SourceTables = new[] { "PrimaryWorkitem", "Workitem", "BaseAsset" };
				// Slices read from Story, Defect and TestSet use these optional tables rather than
				// the required SourceTables.
				OptionalTables = new[] { "Story", "Defect", "TestSet"};
				AddDateSlice();
				// WorkitemKey and PrimaryWorkitemKey both read Workitem.ID, so in this fact they
				// hold the same id. TotalToDoUpdate joins on WorkitemKey, and the views join on
				// PrimaryWorkitemKey.
				Slice("WorkitemKey").From("Workitem.ID").IsInPrimaryKey();
				AddAssetTypeSlice("Workitem.AssetType");
				Slice("PrimaryWorkitemKey").From("Workitem.ID").References<Dim.PrimaryWorkitem>();
				Slice("SplitFromKey").From("PrimaryWorkitem.SplitFromID").References<Dim.PrimaryWorkitem>();
				Slice("ProjectKey").From("Workitem.ScopeID").References<Dim.Project>().Description("Project Filter");
				Slice("IterationKey").From("Workitem.TimeboxID").References<Dim.Iteration>().Description("Iteration Filter");
				// ThemeKey is the workitem's ParentID and EpicKey its SuperID, the same columns
				// the Effort extraction reads for a primary workitem.
				Slice("ThemeKey").From("Workitem.ParentID").References<Dim.Theme>().Description("Feature Group Filter");
				Slice("TeamKey").From("Workitem.TeamID").References<Dim.Team>();
				Slice("CustomerKey").From("Story.CustomerID").References<Dim.Member>();
				Slice("EpicKey").From("Workitem.SuperID").References<Dim.Epic>().Description("Epic Filter");
				Slice("WorkitemSourceKey").FromCustom("PrimaryWorkitem.Source").References<Dim.WorkitemSource>();
				Slice("WorkitemPriorityKey").From("PrimaryWorkitem.PriorityID").References<Dim.WorkitemPriority>();
				Slice("WorkitemStatusKey").From("PrimaryWorkitem.StatusID").References<Dim.WorkitemStatus>();
				Slice("StoryRiskKey").From("Story.RiskID").References<Dim.StoryRisk>();
				Slice("StoryTypeKey").From("Story.CategoryID").References<Dim.StoryType>();
				Slice("DefectTypeKey").From("Defect.TypeID").References<Dim.DefectType>();
				Slice("DefectResolutionKey").From("Defect.ResolutionReasonID").References<Dim.DefectResolution>();
				Slice("VerifiedByKey").From("Defect.VerifiedByID").References<Dim.Member>();
				Slice("RegressionSuiteKey").From("TestSet.RegressionSuiteID").References<Dim.RegressionSuite>();
				Slice("EnvironmentKey").From("TestSet.EnvironmentID").References<Dim.Environment>();
				// RegressionPlanKey is reached through the test set's regression suite, by way of
				// its RegressionPlanID.
				Slice("RegressionPlanKey").FromJoin("TestSet.RegressionSuiteID","RegressionSuite","RegressionPlanID").References<Dim.RegressionPlan>();
				// The estimate updaters pair PrimaryAssetStateKey with WorkitemStatusKey to find
				// the effective state, so this name must stay.
				AddAssetStateSlice("PrimaryAssetStateKey", "BaseAsset.AssetState");
				Slice("ClassOfServiceKey").From("PrimaryWorkitem.ClassOfServiceID").References<Dim.ClassOfService>();
				Slice("DeliveryCategoryKey").From("PrimaryWorkitem.DeliveryCategoryID").References<Dim.DeliveryCategory>();
				Slice("ReleaseKey").From("PrimaryWorkitem.ReleaseID").References<Dim.Release>();
				
				Measure("CodeComplexityRank").From("PrimaryWorkitem.ComplexityRank");
				Measure("Estimate").From("PrimaryWorkitem.Estimate");
				Measure("DetailEstimate").From("Workitem.DetailEstimate");
				Measure("ToDo").From("Workitem.ToDo");
				// DoneUpdate is given this spec so it can target this fact's table.
				CalculatedMeasure("Done").From(new DoneUpdate(this));

				// TotalToDoUpdate writes both TotalDetailEstimate and TotalToDo in one statement.
				CalculatedMeasure("TotalDetailEstimate").From(new TotalToDoUpdate());
				CalculatedMeasure("TotalToDo");

				AddCustomSlicesAndMeasures(customConfiguration);

				HideInAdHoc();
			}

			private class TotalToDoUpdate : UpdaterBase {
				internal TotalToDoUpdate() {
					TableName = "Fact.PrimaryWorkitem";
				}

				/// <summary>
				/// Example: with 20210301 to 20210310 unfilled, the first run handles 20210304 to
				/// 20210310 and the next run 20210301 to 20210303.
				/// </summary>
				public override string PartitionQuery() {
					// Only the latest 7 unfilled dates are processed on each run, newest first;
					// older gaps are filled over later runs.
					return "select distinct top 7 DateKey from Fact.PrimaryWorkitem where TotalDetailEstimate is null order by DateKey desc";
				}

				public override string UpdateStatement() {
					return @"
					UPDATE WorkitemTrends set
						TotalDetailEstimate = ISNULL(WorkitemTrends.DetailEstimate, 0) + ISNULL(Task.DetailEstimate, 0) + ISNULL(Test.DetailEstimate, 0),
						TotalToDo = CASE WHEN coalesce(WorkitemTrends.ToDo, Task.ToDo, Test.ToDo) is not null
						THEN ISNULL(WorkitemTrends.ToDo, 0) + ISNULL(Task.ToDo, 0) + ISNULL(Test.ToDo, 0) END
					from Fact.PrimaryWorkitem WorkitemTrends
					left join (
						select sum(ToDo) as ToDo
						, sum(DetailEstimate) as DetailEstimate
						, DateKey as dk1, PrimaryWorkitemKey as pwk1
						from Fact.Task T
						group by DateKey , PrimaryWorkitemKey
						) Task
						on Task.dk1=WorkitemTrends.DateKey and Task.pwk1=WorkitemTrends.WorkitemKey
					left join (
						select sum(ToDo) as ToDo
							, sum(DetailEstimate) as DetailEstimate
							, DateKey as dk2, PrimaryWorkitemKey as pwk2
							from Fact.Test T
							group by DateKey , PrimaryWorkitemKey
							) Test
							on Test.dk2=WorkitemTrends.DateKey and Test.pwk2=WorkitemTrends.WorkitemKey
					where WorkitemTrends.DateKey=?";
				}

				/// <summary>
				/// Same index names and definitions as the Epic estimate updater uses, so the
				/// existence checks keep them from being created twice.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					return new[] {
								@"if (INDEXPROPERTY(Object_ID('Fact.Task'), 'IX_FactTask_DateKeyPrimaryWorkitemKey', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX [IX_FactTask_DateKeyPrimaryWorkitemKey] ON [Fact].[Task] ([DateKey] ASC,[PrimaryWorkitemKey] ASC) INCLUDE ([DetailEstimate],[ToDo],[Done])",
								@"if (INDEXPROPERTY(Object_ID('Fact.Test'), 'IX_FactTest_DateKeyPrimaryWorkitemKey', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX [IX_FactTest_DateKeyPrimaryWorkitemKey] ON [Fact].[Test] ([DateKey] ASC,[PrimaryWorkitemKey] ASC) INCLUDE ([DetailEstimate],[ToDo],[Done])",
					};
				}
			}
		}

		/// <summary>
		/// Daily task fact keyed by date and workitem; the parent workitem becomes
		/// PrimaryWorkitemKey.
		/// </summary>
		public class Task : FactSpecification {
			public Task(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				FactName = "Task";
				SourceTables = new[] { "Task", "Workitem", "BaseAsset" };

				AddDateSlice();
				Slice("WorkitemKey").From("Workitem.ID").IsInPrimaryKey();
				AddAssetTypeSlice("Workitem.AssetType");
				// PrimaryWorkitemKey holds the parent's id, which the Workitem combination and
				// TotalToDoUpdate match to the parent's WorkitemKey.
				Slice("PrimaryWorkitemKey").From("Workitem.ParentID").References<Dim.PrimaryWorkitem>();
				// SecondaryWorkitemKey is the task's own id, read by TaskView's SWI join.
				Slice("SecondaryWorkitemKey").From("Workitem.ID").References<Dim.SecondaryWorkitem>();
				Slice("ProjectKey").From("Workitem.ScopeID").References<Dim.Project>();
				Slice("IterationKey").From("Workitem.TimeboxID").References<Dim.Iteration>();
				Slice("TeamKey").From("Workitem.TeamID").References<Dim.Team>();
				Slice("TaskStatusKey").From("Task.StatusID").References<Dim.TaskStatus>();
				Slice("TaskTypeKey").From("Task.CategoryID").References<Dim.TaskType>();
				Slice("TaskSourceKey").FromCustom("Task.Source").References<Dim.TaskSource>();
				// SecondaryAssetStateKey is the column TaskView joins to Dim.AssetState.
				AddAssetStateSlice("SecondaryAssetStateKey", "BaseAsset.AssetState");

				Measure("DetailEstimate").From("Workitem.DetailEstimate");
				Measure("ToDo").From("Workitem.ToDo");
				CalculatedMeasure("Done").From(new DoneUpdate(this));

				AddCustomSlicesAndMeasures(customConfiguration);

				HideInAdHoc();
			}
		}

		/// <summary>
		/// Daily test fact for tests whose parent is not an epic; tests under epics go to EpicTest.
		/// </summary>
		public class Test : FactSpecification {
			public Test(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				FactName = "Test";
				SourceTables = new[] { "Test", "Workitem", "BaseAsset" };
				// The condition refers to Workitem.ParentID, so it relies on Workitem being among
				// the SourceTables.
				WhereClause = "where not exists (select 1 from Epic where Epic.ID = Workitem.ParentID)";
				AddDateSlice();
				Slice("WorkitemKey").From("Workitem.ID").IsInPrimaryKey();
				AddAssetTypeSlice("Workitem.AssetType");
				// As with Task, PrimaryWorkitemKey holds the parent's id and is the column the
				// combination joins on.
				Slice("PrimaryWorkitemKey").From("Workitem.ParentID").References<Dim.PrimaryWorkitem>();
				Slice("SecondaryWorkitemKey").From("Workitem.ID").References<Dim.SecondaryWorkitem>();
				Slice("ProjectKey").From("Workitem.ScopeID").References<Dim.Project>();
				Slice("IterationKey").From("Workitem.TimeboxID").References<Dim.Iteration>();
				Slice("TeamKey").From("Workitem.TeamID").References<Dim.Team>();
				Slice("TestTypeKey").From("Test.CategoryID").References<Dim.TestType>();
				Slice("TestStatusKey").From("Test.StatusID").References<Dim.TestStatus>();
				// RegressionTestKey reads the test's GeneratedFromID.
				Slice("RegressionTestKey").From("Test.GeneratedFromID").References<Dim.RegressionTest>();
				AddAssetStateSlice("SecondaryAssetStateKey", "BaseAsset.AssetState");

				Measure("DetailEstimate").From("Workitem.DetailEstimate");
				Measure("ToDo").From("Workitem.ToDo");
				CalculatedMeasure("Done").From(new DoneUpdate(this));

				AddCustomSlicesAndMeasures(customConfiguration);

				HideInAdHoc();
			}
		}
	}
}
