/*
 * Defines the epic and project-summary fact specifications, the loaders and views built on them,
 * and the combined Workitem fact. Fact specifications declare slices and measures. Their
 * calculated measures are filled afterwards by UpdaterBase subclasses: each lists the partition
 * values where its marker column is still null and supplies one UPDATE whose single ? takes such a
 * value. The view classes assemble CREATE VIEW text from ordered slice lists plus custom fields
 * from configuration. WorkitemCombinationSpecification merges the PrimaryWorkitem, Task and Test
 * specifications, SourceSpecification turns each one into an INSERT ... SELECT, and the Workitem
 * loader runs those per source and per date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders {
	public static partial class Fact {
		
		/// <summary>
		/// Reporting view over Fact.Effort with member, project, iteration, team, theme, epic and
		/// workitem names joined in, one row per effort record.
		/// </summary>
		public class EffortView : FactView {
			/// <summary>
			/// Passes the view name and its description to FactView; this view adds no slices of
			/// its own.
			/// </summary>
			public EffortView()
				: base("Fact.EffortView", "Effort View") {}

			/// <summary>
			/// The view is returned as one fixed string, so configured custom fields never reach
			/// it. Backslashes in usernames become hyphens. WorkitemOID and TaskTestOID join the
			/// stored type name and the numeric oid with a colon, so type T with oid 1234 gives
			/// T:1234.
			/// </summary>
			public override string CreateSql {
				get {
					// SecondaryWorkitemKey = -1 marks effort logged straight against a primary
					// workitem, so the Task/Test columns show 'N/A'; every join is an inner join,
					// so effort whose key has no dimension row drops out of the view. Tab, line
					// feed, vertical tab, form feed and carriage return (CHAR 9 to 13) become
					// spaces so titles stay on one line in exports.
					return @"create view Fact.EffortView as select E.Date as Date
                                , E.CreateDateUTC as CreateDate
                                , M.MemberName as Name
                                , Replace(M.MemberUsername, '\', '-') as Username
                                , P.ProjectName as Project
                                , E.ProjectKey
                                , I.IterationName as Iteration
                                , Theme = LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(TH.ThemeName, CHAR(9), ' '), CHAR(10), ' '), CHAR(11), ' '), CHAR(12), ' '), CHAR(13), ' ')))
                                , T.TeamName as Team 
                                , Type = case when E.SecondaryWorkitemKey = -1 then PWI.PrimaryWorkitemType else SWI.SecondaryWorkitemType end
                                , WorkitemOID = PWI.PrimaryWorkitemType + ':'+CAST(PWI.PrimaryWorkitemOid AS VARCHAR(10))
                                , PWI.PrimaryWorkitemDisplayId as WorkitemID
                                , WorkitemTitle = LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(PWI.PrimaryWorkitemName, CHAR(9), ' '), CHAR(10), ' '), CHAR(11), ' '), CHAR(12), ' '), CHAR(13), ' ')))
                                , PWI.PrimaryWorkitemAssetState as WorkitemState
                                , TaskTestOID = case when E.SecondaryWorkitemKey = -1 then 'N/A' else SWI.SecondaryWorkitemType + ':'+CAST(SWI.SecondaryWorkitemOid AS VARCHAR(10)) end
                                , TaskTestID = case when E.SecondaryWorkitemKey = -1 then 'N/A' else SWI.SecondaryWorkitemDisplayId end
                                , TaskTestName= case when E.SecondaryWorkitemKey = -1 then 'N/A' else SWI.SecondaryWorkitemName end
                                , TaskTestState = case when E.SecondaryWorkitemKey = -1 then 'N/A' else SWI.SecondaryWorkitemAssetState end
                                , EP.EpicDisplayId as EpicID
                                , EpicName = LTRIM(RTRIM(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(EP.EpicName, CHAR(9), ' '), CHAR(10), ' '), CHAR(11), ' '), CHAR(12), ' '), CHAR(13), ' ')))
                                , Effort
                            from Fact.Effort E
                                join Dim.Member M on E.MemberKey = M.MemberKey
                                Join Dim.Project P on E.ProjectKey = P.ProjectKey 
                                join Dim.Iteration I on E.IterationKey = I.IterationKey
                                join Dim.Team T on E.TeamKey = T.TeamKey
                                join Dim.SecondaryWorkitem SWI on E.SecondaryWorkitemKey = SWI.SecondaryWorkitemKey
                                join Dim.PrimaryWorkitem PWI on E.PrimaryWorkitemKey = PWI.PrimaryWorkitemKey
                                join Dim.Theme TH on E.ThemeKey = TH.ThemeKey
                                join Dim.Epic EP on E.EpicKey = EP.EpicKey";
				}
			}
		}
		
		
		/// <summary>
		/// Daily epic trend fact, keyed by date and EpicKey, with estimate and count rollups filled
		/// in afterwards by EstimateUpdate.
		/// </summary>
		public class Epic : FactSpecification {

			/// <summary>
			/// Declares Fact.Epic, where the date slice and EpicKey give one row per epic per
			/// loaded date. Each From names a column of one of the SourceTables, and References
			/// ties the key to the dimension named in its type argument.
			/// </summary>
			public Epic(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				// The updater SQL, the days-in view and the project rollups in this file name
				// Fact.Epic directly, so they must stay in step with this fact name.
				FactName = "Epic";
				// Every From and FromCustom below reads a column of one of these three tables.
				SourceTables = new[] { "Epic", "Workitem", "BaseAsset" };
				Description = "Epic Trends";
				AddDateSlice();
				// EpicKey is the epic's own Workitem.ID. EstimateUpdate matches it to
				// Tree.EpicParent.AncestorKey, and EpicDaysIn groups on it.
				Slice("EpicKey").From("Workitem.ID")
					.References<Dim.Epic>()
					.IsInPrimaryKey();
				// EstimateByEpic in ProjectSummary pairs AssetStateKey with EpicStatusKey to look
				// up Dim.EffectiveAssetState, so both columns must keep these names.
				AddAssetStateSlice("AssetStateKey", "BaseAsset.AssetState");
				Slice("ProjectKey").From("Workitem.ScopeID").References<Dim.Project>().Description("Project Filter");
				// EpicStatusKey is also the status that EpicDaysIn groups by and that
				// EpicDaysInView crosses with the statuses of Dim.EpicStatus.
				Slice("EpicStatusKey").From("Epic.StatusID").References<Dim.EpicStatus>().Description("Epic Status");
				Slice("EpicPriorityKey").From("Epic.PriorityID").References<Dim.EpicPriority>().Description("Epic Priority");
				Slice("EpicTypeKey").From("Epic.CategoryID").References<Dim.EpicType>().Description("Epic Type");
				Slice("EpicSourceKey").FromCustom("Epic.Source").References<Dim.WorkitemSource>().Description("Epic Source");
				// EpicView joins Dim.Team on FE.EpicTeamKey, so renaming this slice means changing
				// that join.
				Slice("EpicTeamKey").From("Workitem.TeamID").References<Dim.Team>().Description("Target Team").Explanation("Target Team");
				// Unlike the other slices here, this one gets no Description, and EpicView adds no
				// column for it.
				Slice("EpicPlannedReleaseKey").From("Epic.PlannedReleaseID").References<Dim.Release>();
			
				// These measures are copied from the epic's own columns for each date.
				// CodeComplexityRank reads Epic.ComplexityRank under a different name, and
				// EpicView selects each measure by the column name given here.
				Measure("Swag").From("Epic.Swag");
				Measure("Value").From("Epic.Value");
				Measure("Risk").From("Epic.Risk");
				Measure("TimeCriticality").From("Epic.TimeCriticality");
				Measure("RiskReduction").From("Epic.RiskReduction");
				Measure("CodeComplexityRank").From("Epic.ComplexityRank");

				// One updater fills every calculated measure listed below; only TotalEstimate
				// names it, and the others take their values from the same UPDATE statement.
				CalculatedMeasure("TotalEstimate").From(new EstimateUpdate());
				CalculatedMeasure("NotStartedEstimate");
				CalculatedMeasure("InProgressEstimate");
				CalculatedMeasure("OpenEstimate");
				CalculatedMeasure("ClosedEstimate");
				CalculatedMeasure("WorkitemCount");
				CalculatedMeasure("NotStartedWorkitemCount");
				CalculatedMeasure("InProgressWorkitemCount");
				CalculatedMeasure("OpenWorkitemCount");
				CalculatedMeasure("ClosedWorkitemCount");
				CalculatedMeasure("UnEstimatedWorkitemCount");
				
				CalculatedMeasure("TotalDone");
				CalculatedMeasure("TotalDetailEstimate");
				CalculatedMeasure("TotalToDo");

				// Called after the fixed slices and measures, so configured epic fields are added
				// last.
				AddCustomSlicesAndMeasures(customConfiguration);
			}

			/// <summary>
			/// Fills the rollup measures of Fact.Epic one DateKey at a time. The DateKey returned
			/// by PartitionQuery is the value for the ? at the end of UpdateStatement.
			/// </summary>
			private class EstimateUpdate : UpdaterBase {
				internal EstimateUpdate() {
					// TableName here is the bare table name, whereas the ProjectSummary updaters
					// put descriptive text in the same property.
					TableName = "Fact.Epic";
				}

				/// <summary>
				/// A null TotalEstimate marks rows not yet rolled up, so each run only touches
				/// dates loaded since the last run.
				/// </summary>
				public override string PartitionQuery() {
					// Example: if the last load added 20210314 and 20210315 and neither has been
					// rolled up, both dates come back and each gets its own UPDATE. Dates already
					// filled are skipped because their TotalEstimate is no longer null.
					return "select distinct DateKey from Fact.Epic where TotalEstimate is null";
				}

				/// <summary>
				/// For each Fact.Epic row of the date that still has a null TotalEstimate, the
				/// outer apply collects that date's Fact.PrimaryWorkitem rows whose epic has this
				/// row's epic as an ancestor in Tree.EpicParent. It classifies each row through
				/// Dim.EffectiveAssetState and attaches per-workitem Task and Test sums for the
				/// same date. Aggregates over no rows still yield one row of nulls, so an epic with
				/// no workitems is set to 0 and leaves the null-marker set.
				/// </summary>
				public override string UpdateStatement() {
					return @"UPDATE EpicTrends set 
                        EpicTrends.TotalEstimate = isnull(X.Estimate, 0), 
                        EpicTrends.WorkitemCount = isnull(X.WorkitemCount, 0), 
                        EpicTrends.TotalDone = isnull(X.Done, 0),
                        EpicTrends.NotStartedEstimate = IsNull(X.NotStartedEstimate, 0), 
                        EpicTrends.InProgressEstimate = IsNull(X.InProgressEstimate, 0), 
                        EpicTrends.OpenEstimate = IsNull(X.OpenEstimate, 0), 
						EpicTrends.TotalDetailEstimate = IsNull(X.DetailEstimate, 0),
						EpicTrends.TotalToDO = X.ToDo,
						EpicTrends.ClosedEstimate = IsNull(X.ClosedEstimate, 0), 
                        EpicTrends.NotStartedWorkitemCount = isnull(X.NotStartedWorkitemCount, 0),
                        EpicTrends.InProgressWorkitemCount = isnull(X.InProgressWorkitemCount, 0),
                        EpicTrends.OpenWorkitemCount = isnull(X.OpenWorkitemCount, 0),
                        EpicTrends.ClosedWorkitemCount = isnull(X.ClosedWorkitemCount, 0),
                        EpicTrends.UnEstimatedWorkitemCount = isnull(X.UnEstimatedWorkitemCount, 0)
                    from Fact.Epic EpicTrends
                    outer apply (
						select sum(WI.Estimate) as Estimate
                        , sum(CASE WHEN S.EffectiveAssetStateName='Future' THEN Estimate ELSE 0 END) as NotStartedEstimate
                        , sum(CASE WHEN S.EffectiveAssetStateName='Active' THEN Estimate ELSE 0 END) as InProgressEstimate
	                    , sum(CASE WHEN S.EffectiveAssetStateName<>'Closed' THEN Estimate ELSE 0 END) as OpenEstimate
	                    , sum(CASE WHEN S.EffectiveAssetStateName='Closed' THEN Estimate ELSE 0 END) as ClosedEstimate
	                    , count(WI.WorkitemKey) as WorkitemCount
                        , SUM(CASE WHEN S.EffectiveAssetStateName='Future' THEN 1 ELSE 0 END) as NotStartedWorkitemCount
                        , SUM(CASE WHEN S.EffectiveAssetStateName='Active' THEN 1 ELSE 0 END) as InProgressWorkitemCount
	                    , SUM(CASE WHEN S.EffectiveAssetStateName<>'Closed' THEN 1 ELSE 0 END) as OpenWorkitemCount
	                    , SUM(CASE WHEN S.EffectiveAssetStateName='Closed' THEN 1 ELSE 0 END) as ClosedWorkitemCount
                        , sum(WI.Done) as Done
		                , CASE WHEN SUM(WI.DetailEstimate) IS NOT NULL OR SUM(Task.DetailEstimate) IS NOT NULL OR SUM(Test.DetailEstimate) IS NOT NULL 
			                THEN ISNULL(SUM(WI.DetailEstimate), 0) + ISNULL(SUM(Task.DetailEstimate), 0) + ISNULL(SUM(Test.DetailEstimate), 0) 
			                ELSE NULL END as DetailEstimate
		                , CASE WHEN SUM(WI.ToDo) IS NOT NULL OR SUM(Task.ToDo) IS NOT NULL OR SUM(Test.ToDo) IS NOT NULL 
			                THEN ISNULL(SUM(WI.ToDo), 0) + ISNULL(SUM(Task.ToDo), 0) + ISNULL(SUM(Test.ToDo), 0) 
			                ELSE NULL END as ToDo
                        , sum(case when WI.Estimate is null then 1 else 0 end) as UnEstimatedWorkitemCount
                    from Fact.PrimaryWorkitem WI
	                    join Tree.EpicParent EP on WI.EpicKey=EP.DescendantKey
                        Join Dim.EffectiveAssetState S On WI.WorkitemStatusKey=S.StatusKey and WI.PrimaryAssetStateKey = S.AssetStateKey
						outer apply (
								select sum(ToDo) as ToDo
									, sum(DetailEstimate) as DetailEstimate 
									from Fact.Task T 
									where T.DateKey=WI.DateKey and T.PrimaryWorkitemKey=WI.PrimaryWorkitemKey
									) Task 
						outer apply (
								select sum(ToDo) as ToDo
								, sum(DetailEstimate) as DetailEstimate 
								from Fact.Test T 
								where T.DateKey=WI.DateKey and T.PrimaryWorkitemKey=WI.PrimaryWorkitemKey
								) Test
						where EpicTrends.DateKey = WI.DateKey and EpicTrends.EpicKey = EP.AncestorKey
                    ) as X 
					where EpicTrends.TotalEstimate is null and EpicTrends.DateKey=?";
				}

				/// <summary>
				/// Indexes are created only when absent, so running these on every load is
				/// idempotent.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					// The Fact.Epic index covers the null TotalEstimate lookup. The
					// PrimaryWorkitem DateKey/EpicKey index covers the workitem scan, the Task and
					// Test indexes cover the outer applies on DateKey and PrimaryWorkitemKey, and
					// the Tree.EpicParent index covers the DescendantKey join. The Task and Test
					// index names match those in PrimaryWorkitem's TotalToDoUpdate, so whichever
					// updater runs first creates them and the other's existence check finds them.
					return new[] {
						@"if (INDEXPROPERTY(Object_ID('Fact.Epic'), 'IX_FactEpicEstimateDateKey', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX IX_FactEpicEstimateDateKey ON [Fact].[Epic] ([TotalEstimate]) INCLUDE ([DateKey])",
						@"if (INDEXPROPERTY(Object_ID('Fact.Effort'), 'IX_FactEffort_ProjectKeyDateKey', 'IndexID') is null)
                                CREATE NONCLUSTERED INDEX IX_FactEffort_ProjectKeyDateKey ON [Fact].[Effort]([ProjectKey],[DateKey]) INCLUDE ([Effort])",
						@"if (INDEXPROPERTY(Object_ID('Fact.PrimaryWorkitem'), 'IX_Fact_PrimaryWorkitem_DateKey_EpicKey', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX IX_Fact_PrimaryWorkitem_DateKey_EpicKey ON [Fact].[PrimaryWorkitem] ([DateKey],[EpicKey]) INCLUDE ([PrimaryWorkitemKey],[WorkitemStatusKey],[PrimaryAssetStateKey],[Estimate],[DetailEstimate],[Done])",
						@"if (INDEXPROPERTY(Object_ID('Fact.PrimaryWorkitem'), 'IX_PrimaryWorkitem_EpicKey', 'IndexID') is null)
                                CREATE NONCLUSTERED INDEX IX_PrimaryWorkitem_EpicKey ON [Fact].[PrimaryWorkitem]([EpicKey]) INCLUDE ([DateKey],[PrimaryAssetStateKey],[Estimate])",
						@"if (INDEXPROPERTY(Object_ID('Fact.Task'), 'IX_FactTask_DateKeyPrimaryWorkitemKey', 'IndexID') is null)
                                CREATE NONCLUSTERED INDEX [IX_FactTask_DateKeyPrimaryWorkitemKey] ON [Fact].[Task] ([DateKey] ASC,[PrimaryWorkitemKey] ASC) INCLUDE ([DetailEstimate],[ToDo],[Done])",
						@"if (INDEXPROPERTY(Object_ID('Fact.Test'), 'IX_FactTest_DateKeyPrimaryWorkitemKey', 'IndexID') is null)
                                CREATE NONCLUSTERED INDEX [IX_FactTest_DateKeyPrimaryWorkitemKey] ON [Fact].[Test] ([DateKey] ASC,[PrimaryWorkitemKey] ASC) INCLUDE ([DetailEstimate],[ToDo],[Done])",
						@"if (INDEXPROPERTY(Object_ID('Tree.EpicParent'), 'IX_Tree_EpicParent_DescendantKey', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX [IX_Tree_EpicParent_DescendantKey] ON [Tree].[EpicParent] ( [DescendantKey] ASC ) INCLUDE ([AncestorKey],[Distance])",
					};
				}
			}
		}

		/// <summary>
		/// Snapshot of how many days each epic has spent in each status, stamped with the latest
		/// DateKey found in Fact.Epic.
		/// </summary>
		public class EpicDaysIn : TableLoaderBase {
			/// <summary>
			/// Built on the first read of DesiredSchema and reused afterwards.
			/// </summary>
			TableSchema _schema;
			/// <summary>
			/// The latest DateKey in Fact.Epic when this loader was built. Every row the load
			/// inserts carries this value, so each run adds one snapshot dated to that day.
			/// </summary>
			private readonly int _dateKey;

			/// <summary>
			/// Set once in the constructor; LoadData reads it through NoEpics.
			/// </summary>
			private bool InstanceHasEpics { get; set; }
			private bool NoEpics { get { return !InstanceHasEpics; } }

			public EpicDaysIn(DatamartConnection loadToConnection, Fact.Epic epic)
				: base(loadToConnection, "Days In") {
				// The table is read at construction, so Fact.Epic must already be loaded when this
				// loader is built; when it is empty _dateKey stays 0 and LoadData skips the
				// insert.
				InstanceHasEpics = (loadToConnection.Table(epic.TableName).AllRecords.Count() != 0);
				if(InstanceHasEpics) {
					// GetMax is called only after the count check, because an empty table has no
					// DateKey to take the maximum of.
					_dateKey = loadToConnection.Table(epic.TableName).AllRecords.GetMax<int>("DateKey");
				}
				ExcludeFromAdHoc();
			}

			public override TableSchema DesiredSchema { get { return _schema ?? (_schema = GetSchema()); } }
			protected override bool SupportsIncrementalSchemaChanges { get { return true; } }

			/// <summary>
			/// The aggregate covers all of Fact.Epic each time, not just new dates, so a row
			/// describes an epic's whole history in a status up to the snapshot. Days in a status
			/// need not be consecutive: an epic in status A on days 1 to 3, in B on days 4 and 5,
			/// and in A again on day 6 gets A with 4 days, FirstDateInStatus day 1 and
			/// LastDateInStatus day 6. The outer inner join to Dim.EpicStatus keeps only status
			/// keys present in that dimension.
			/// </summary>
			protected override void LoadData() {
				// No Fact.Epic rows means there is no max date to stamp the rows with, so nothing
				// is inserted.
				if(NoEpics) {
					return;
				}

				// After a Closed epic's last modified date, days stop counting and
				// LastDateInStatus is capped at the modified time. Example: closed on day 10 and
				// still snapshotted on days 11 and 12, it counts 10 days, not 12.
				string sql = @"insert into {0} 
								select {1} as DateKey
								, EpicKey
								, t1.EpicStatusKey
								, DaysInStatus=t2.DaysInStatus
								, FirstDateInStatus = t2.FirstDateInStatus
								, LastDateInStatus = t2.LastDateInStatus
								from Dim.EpicStatus t1
								inner join (
                                    select F.EpicKey 
                                    , EpicStatusKey 
                                    , SUM(case when P.EpicAssetState='Closed' and F.DateKey > P.EpicLastModifiedDateKey then 0 else 1 end) as DaysInStatus
                                    , MIN(D.Date) as FirstDateInStatus
                                    , MAX(case when P.EpicAssetState='Closed' and F.DateKey >= P.EpicLastModifiedDateKey then P.EpicLastModifiedDateUTC else D.Date end) as LastDateInStatus
                                    from Fact.Epic F 
                                    inner join Dim.Epic P on F.EpicKey=P.EpicKey
                                    join Dim.Date D on F.DateKey=D.DateKey
                                    group by F.EpicKey, EpicStatusKey
								)t2 on t1.EpicStatusKey=t2.EpicStatusKey";
				// _dateKey is an int formatted into the statement, and OutputTableName comes from
				// this loader.
				sql = string.Format(sql, OutputTableName, _dateKey);

				// The value returned by Execute is taken as the number of inserted rows and added
				// to RecordCount.
				var recordCount = LoadToConnection.Execute(sql);
				RecordCount += recordCount;
				Log.InfoFormat("\tLoaded {0} records", recordCount);
			}

			/// <summary>
			/// DateKey, EpicKey and EpicStatusKey form the primary key, which matches the grouping
			/// by epic and status. Each snapshot therefore has at most one row per epic and status.
			/// The two date columns may be null.
			/// </summary>
			private static TableSchema GetSchema() {
				return new TableSchema {
					new PKColumn("DateKey", SqlDbType.Int),
					new PKColumn("EpicKey", SqlDbType.Int),
					new PKColumn("EpicStatusKey", SqlDbType.Int),
					new Column("DaysInStatus", SqlDbType.Int),
					new NullableColumn("FirstDateInStatus", SqlDbType.DateTime),
					new NullableColumn("LastDateInStatus", SqlDbType.DateTime)
				};
			}
		}

		/// <summary>
		/// Epic trend view over Fact.Epic; custom epic fields from configuration are appended as
		/// extra columns, joins and measures.
		/// </summary>
		public class EpicView : FactView {
			/// <summary>
			/// Kept after construction so that LoadCustomFields can add custom date columns to this
			/// same Dim.Epic join instead of creating another one.
			/// </summary>
			private ViewDimensionColumn _epicDimension;

			public EpicView(ICustomConfiguration customConfiguration)
				: base("Fact.EpicView", "Epic View") {
				// Join aliases must differ across these slices and from the C0, C1, ... aliases
				// given to custom slices. The Tags join matches DE.EpicKey rather than FE.EpicKey,
				// so it depends on the Dim.Epic join keeping the alias DE, as does the OID column
				// in CreateSql.
				this.Slices.AddRange(new[] {
					new ViewDimensionColumn(
						"Date",
						"Date",
						new JoinSpecification("Dim.Date", "D", "DateKey", "FE.DateKey")
					),
					_epicDimension = new ViewDimensionColumn(
						new JoinSpecification("Dim.Epic", "DE", "EpicKey", "FE.EpicKey")) {
						ColumnNames = {
							new ColumnName("EpicParentKey", "EpicParentKey"),
							new ColumnName("EpicDisplayId", "ID"),
							new TitleColumnName("EpicName", "Title"),
							new ColumnName("EpicPlannedStartDate", "PlannedBegin"),
							new ColumnName("EpicPlannedEndDate", "PlannedEnd"),
							new ColumnName("EpicCreateDateUTC", "DateCreated"),
							new ColumnName("EpicCreatedByName", "CreatedBy"),
							new ColumnName("EpicDoneDate", "DateCompleted"),
							new ColumnName("EpicClosedDateUTC", "DateClosed"),
							new ColumnName("EpicClosedByName", "ClosedBy"),
						},
					},
					new ViewDimensionColumn(
						"AssetStateName",
						"State",
						new JoinSpecification("Dim.AssetState", "AState", "AssetStateKey", "FE.AssetStateKey")
					),
					new ViewDimensionColumn(
						"ProjectName",
						"Project",
						new JoinSpecification("Dim.Project", "P", "ProjectKey", "FE.ProjectKey")
					),
					new ViewDimensionColumn(
						"EpicStatusName",
						"Status",
						new JoinSpecification("Dim.EpicStatus", "ES", "EpicStatusKey", "FE.EpicStatusKey")
					),
					new ViewDimensionColumn(
						"EpicPriorityName",
						"Priority",
						new JoinSpecification("Dim.EpicPriority", "EP", "EpicPriorityKey", "FE.EpicPriorityKey")
					),
					new ViewDimensionColumn(
						"EpicTypeName",
						"Type",
						new JoinSpecification("Dim.EpicType", "ET", "EpicTypeKey", "FE.EpicTypeKey")
					),
					new ViewDimensionColumn(
						"WorkitemSourceName",
						"Source",
						new JoinSpecification("Dim.WorkitemSource", "ESRC", "WorkitemSourceKey", "FE.EpicSourceKey")
					),
					new ViewDimensionColumn(
						"TeamName",
						"TargetTeam",
						new JoinSpecification("Dim.Team", "T", "TeamKey", "FE.EpicTeamKey")
					),
					
					new ViewDimensionColumn(
						"EpicTagList",
						"Tags",
						new JoinSpecification("Dim.EpicTagListView", "TAGS", "EpicKey", "DE.EpicKey"))
				});

				// Runs after the fixed slices are in place, so _epicDimension is already set when
				// custom date columns are added to it.
				LoadCustomFields(customConfiguration);
			}

			private void LoadCustomFields(ICustomConfiguration customConfiguration) {
				// Aliases C0, C1, ... must be unique across list and boolean slices, so one
				// counter is shared by both loops.
				int joinIndex = 0;
				// Custom date slices live as columns on Dim.Epic as "Epic" + slice name, so they
				// need no join of their own.
				foreach(CustomDateSlice slice in customConfiguration.CustomDateSlices.Where(slice => slice.AssetType == "Epic")) {
					_epicDimension.ColumnNames.Add(new ColumnName(string.Format("Epic{0}", slice.SliceName), slice.SliceName));
				}

				// Each list slice selects its dimension's Name column and joins on that
				// dimension's Key column. For example, a slice with ReferenceDimension Region and
				// ColumnName RegionKey selects RegionName from Dim.Region under alias C0 and
				// matches its RegionKey to FE.RegionKey.
				foreach(CustomListSlice slice in customConfiguration.CustomListSlices.Where(slice => slice.AssetType == "Epic")) {
					CustomSlices.Add(new ViewDimensionColumn(
						  string.Format("{0}Name", slice.ReferenceDimension),
						  slice.SliceName,
						  new JoinSpecification(
							  string.Format("Dim.{0}", slice.ReferenceDimension),
							  string.Format("C{0}", joinIndex++),
							  string.Format("{0}Key", slice.ReferenceDimension),
							  string.Format("FE.{0}", slice.ColumnName)
						  )));
				}

				// Boolean slices take the table, key column and value column exactly as
				// configured, without the Dim. prefix and the Name and Key suffixes that list
				// slices add.
				foreach(CustomBooleanSlice slice in customConfiguration.CustomBooleanSlices.Where(slice => slice.AssetType == "Epic")) {
					CustomSlices.Add(new ViewDimensionColumn(
						slice.ReferenceDimensionValue,
						slice.SliceName,
						new JoinSpecification(slice.ReferenceDimension, string.Format("C{0}", joinIndex++), slice.ReferenceDimensionKey, string.Format("FE.{0}", slice.ColumnName))));
				}
				// Numeric measures need no join: each reads FE.<AttributeName> and keeps the
				// attribute name as its view column.
				foreach(CustomNumericMeasure measure in customConfiguration.CustomNumericMeasures.Where(slice => slice.AssetType == "Epic")) {
					CustomMeasures.Add(new ViewMeasureColumn(string.Format("FE.{0}", measure.AttributeName), measure.AttributeName));
				}
			}

			/// <summary>
			/// Column order is fixed: keys and OID, then slices in AllSlices order, then standard
			/// measures, then custom measures.
			/// </summary>
			public override string CreateSql {
				// The loop appends each slice's select expression and its join together, so every
				// column arrives with the join it needs. The result reads Create View <Name> as
				// SELECT FE.ProjectKey, FE.EpicKey, OID=..., <slice columns>, FE.Swag as [Swag],
				// ... FROM Fact.Epic as FE <joins>.
				get {
					StringBuilder columnNames = new StringBuilder("FE.ProjectKey");
					StringBuilder joins = new StringBuilder();
					columnNames.Append(", FE.EpicKey");
					// OID reads DE.EpicOid, which exists only through the Dim.Epic join in the
					// slice list; an epic with oid 42 shows as Epic:42.
					columnNames.Append(", OID='Epic:' + Cast(DE.EpicOid as VARCHAR(10))");
					foreach(ViewDimensionColumn dim in this.AllSlices) {
						columnNames.Append(string.Format(", {0}", dim.SelectStatement));
						joins.Append(dim.JoinStatement);
					}

					columnNames.Append(", FE.Swag as [Swag]");
					columnNames.Append(", FE.Value as [Value]");
					columnNames.Append(", FE.TimeCriticality as [TimeCriticality]");
					columnNames.Append(", FE.RiskReduction as [RiskReduction]");
					columnNames.Append(", FE.Risk as [Risk]");
					columnNames.Append(", FE.CodeComplexityRank as [CodeComplexityRank]");
					columnNames.Append(", FE.TotalEstimate as [TotalEstimate]");
					columnNames.Append(", FE.OpenEstimate as [OpenEstimate]");
					columnNames.Append(", FE.ClosedEstimate as [ClosedEstimate]");
					// Several measures are renamed in the view: WorkitemCount becomes
					// TotalWorkitemCount, UnEstimatedWorkitemCount becomes
					// UnestimatedWorkitemCount, and TotalDone becomes Done.
					columnNames.Append(", FE.WorkitemCount as [TotalWorkitemCount]");
					columnNames.Append(", FE.OpenWorkitemCount as [OpenWorkitemCount]");
					columnNames.Append(", FE.ClosedWorkitemCount as [ClosedWorkitemCount]");
					columnNames.Append(", FE.UnEstimatedWorkitemCount as [UnestimatedWorkitemCount]");
					columnNames.Append(", FE.TotalDetailEstimate as [TotalDetailEstimate]");
					columnNames.Append(", FE.TotalToDo as [TotalToDo]");
					columnNames.Append(", FE.TotalDone as [Done]");

					// columnNames always starts non-empty, so every custom measure is preceded by
					// a comma.
					foreach(ViewMeasureColumn measure in CustomMeasures) {
						if(0 < columnNames.Length) {
							columnNames.Append(",");
						}
						// The select expression is appended directly after the comma, with no
						// space, which T-SQL accepts.
						columnNames.Append(measure.SelectStatement);
					}


					return string.Format("Create View {0} as SELECT {1} FROM Fact.Epic as FE {2}", Name, columnNames, joins);
				}
			}

		}
		
		
		/// <summary>
		/// Shared view over Fact.PrimaryWorkitem; when assetType is other than "PrimaryWorkitem"
		/// the view is filtered to that asset type.
		/// </summary>
		public class PrimaryWorkitemView : FactView {
			/// <summary>
			/// The same value also decides which configured custom fields LoadCustomFields picks
			/// up.
			/// </summary>
			private readonly string _assetType;

			/// <summary>
			/// The base constructor runs before a subclass constructor. StoryView, DefectView and
			/// TestSetView slices are therefore appended after these shared ones, and after the
			/// custom fields have been loaded.
			/// </summary>
			public PrimaryWorkitemView(string name, string description, string assetType, ICustomConfiguration customConfiguration)
				: base(name, description) {
				_assetType = assetType;
				// The aliases here (D, PWI, P, I, TH, TE, SRC, PRIORITY, COS, DC, S, ASTATE, TAGS,
				// E) must not be reused by subclass slices or by the C0, C1, ... custom aliases.
				// The Tags join matches PWI.PrimaryWorkitemKey, so it relies on the PWI alias.
				this.Slices.AddRange(new[] {
					new ViewDimensionColumn(
						"Date",
						"Date",
						new JoinSpecification("Dim.Date", "D", "DateKey", "WI.DateKey")
					),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.PrimaryWorkitem", "PWI", "PrimaryWorkitemKey", "WI.PrimaryWorkitemKey")) {
						ColumnNames = {
							new ColumnName("PrimaryWorkitemDisplayId", "ID"),
							new TitleColumnName("PrimaryWorkitemName", "Title"),
							new ColumnName("PrimaryWorkitemCreateDateUTC", "DateCreated"),
							new ColumnName("PrimaryWorkitemCreatedByName", "CreatedBy"),
							new ColumnName("PrimaryWorkitemDoneDate", "DateCompleted"),
							new ColumnName("PrimaryWorkitemClosedDateUTC", "DateClosed"),
							new ColumnName("PrimaryWorkitemClosedByName", "ClosedBy"),
						},
					},
					new ViewDimensionColumn(
						"ProjectName",
						"Project",
						new JoinSpecification("Dim.Project", "P", "ProjectKey", "WI.ProjectKey")
					),
					new ViewDimensionColumn(
						"IterationName",
						"Iteration",
						new JoinSpecification("Dim.Iteration", "I", "IterationKey", "WI.IterationKey")
					),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.Theme", "TH", "ThemeKey", "WI.ThemeKey")) {
						ColumnNames = {
							new TitleColumnName("ThemeName", "Theme"),
						},
					},
					new ViewDimensionColumn(
						"TeamName",
						"Team",
						new JoinSpecification("Dim.Team", "TE", "TeamKey", "WI.TeamKey")
					),
					new ViewDimensionColumn(
						"WorkitemSourceName",
						"Source",
						new JoinSpecification("Dim.WorkitemSource", "SRC", "WorkitemSourceKey", "WI.WorkitemSourceKey")
					),
					new ViewDimensionColumn(
						"WorkitemPriorityName",
						"Priority",
						new JoinSpecification("Dim.WorkitemPriority", "PRIORITY", "WorkitemPriorityKey", "WI.WorkitemPriorityKey")
					),
					new ViewDimensionColumn(
						"ClassOfServiceName",
						"ClassOfService",
						new JoinSpecification("Dim.ClassOfService", "COS", "ClassOfServiceKey", "WI.ClassOfServiceKey")
					),
					new ViewDimensionColumn(
						"DeliveryCategoryName",
						"DeliveryCategory",
						new JoinSpecification("Dim.DeliveryCategory", "DC", "DeliveryCategoryKey", "WI.DeliveryCategoryKey")
					),
					
					new ViewDimensionColumn(
						"WorkitemStatusName",
						"Status",
						new JoinSpecification("Dim.WorkitemStatus", "S", "WorkitemStatusKey", "WI.WorkitemStatusKey")
					),
					new ViewDimensionColumn(
						"AssetStateName",
						"State",
						new JoinSpecification("Dim.AssetState", "ASTATE", "AssetStateKey", "WI.PrimaryAssetStateKey")
					),
					new ViewDimensionColumn(
						"PrimaryWorkitemTagList",
						"Tags",
						new JoinSpecification("Dim.PrimaryWorkitemTagListView", "TAGS", "PrimaryWorkitemKey", "PWI.PrimaryWorkitemKey")
					),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.Epic", "E", "EpicKey", "WI.EpicKey")) {
						ColumnNames = {
							new ColumnName("EpicDisplayId", "Epic ID"),
							new TitleColumnName("EpicName", "Epic")
						},
					},
				});
				
				LoadCustomFields(assetType, customConfiguration);
			}

			public override string CreateSql {
				get {
					StringBuilder columnNames = new StringBuilder("WI.ProjectKey");
					columnNames.Append(", OID=AT.AssetTypeName + ':' + CAST(PWI.PrimaryWorkitemOid AS VARCHAR(10))");
					StringBuilder joins = new StringBuilder();

					joins.Append(" Inner Join (select DateKey, PrimaryWorkitemKey, Sum(DetailEstimate) DetailEstimate, Sum(ToDo) ToDo, Sum(Done) Done from Fact.Workitem group by DateKey,PrimaryWorkitemKey) as X on X.DateKey = WI.DateKey and X.PrimaryWorkitemKey = WI.PrimaryWorkitemKey");

					joins.Append(" Inner Join Dim.AssetType AT on AT.AssetTypeKey = WI.AssetTypeKey");
					foreach(ViewDimensionColumn dim in this.AllSlices) {
						columnNames.Append(string.Format(", {0}", dim.SelectStatement));
						joins.Append(dim.JoinStatement);
					}

					columnNames.Append(", WI.CodeComplexityRank as CodeComplexityRank");
					columnNames.Append(", WI.Estimate as Estimate");
					columnNames.Append(", X.DetailEstimate as DetailEstimate");
					columnNames.Append(", X.ToDo as ToDo");
					columnNames.Append(", WI.Done as Done");

					foreach(ViewMeasureColumn measure in CustomMeasures) {
						if(0 < columnNames.Length) {
							columnNames.Append(",");
						}
						columnNames.Append(measure.SelectStatement);
					}

					// _assetType is formatted straight into the WHERE literal, so it must be one
					// of the asset type names passed in by the subclasses.
					if(_assetType != "PrimaryWorkitem") {
						return string.Format("Create View {0} as SELECT {1} FROM Fact.PrimaryWorkitem as WI {2} WHERE AT.AssetTypeName = '{3}'", Name,
							columnNames, joins, _assetType);
					}

					// For "PrimaryWorkitem" the view has no WHERE clause and covers every asset
					// type in the fact.
					return string.Format("Create View {0} as SELECT {1} FROM Fact.PrimaryWorkitem as WI {2}", Name,
							columnNames, joins);
				}
			}

			/// <summary>
			/// A single counter produces C0, C1, ... across list and boolean slices. For assetType
			/// Story, slices configured for Story and for PrimaryWorkitem are both added, and a
			/// Defect slice is not. In the unfiltered view the two conditions are the same.
			/// </summary>
			private void LoadCustomFields(string assetType, ICustomConfiguration customConfiguration) {
				int joinIndex = 0;

				// Custom fields set up for all primary workitems are included in every subtype
				// view as well as the subtype's own.
				foreach(CustomListSlice slice in customConfiguration.CustomListSlices.Where(slice => slice.AssetType == assetType || slice.AssetType == "PrimaryWorkitem")) {
					CustomSlices.Add(new ViewDimensionColumn(
						string.Format("{0}Name", slice.ReferenceDimension),
						slice.SliceName,
						new JoinSpecification(
							string.Format("Dim.{0}", slice.ReferenceDimension),
							string.Format("C{0}", joinIndex++),
							string.Format("{0}Key", slice.ReferenceDimension),
							string.Format("WI.{0}", slice.ColumnName)
						)));
				}

				foreach(CustomBooleanSlice slice in customConfiguration.CustomBooleanSlices.Where(slice => slice.AssetType == assetType || slice.AssetType == "PrimaryWorkitem")) {
					CustomSlices.Add(new ViewDimensionColumn(
						slice.ReferenceDimensionValue,
						slice.SliceName,
						new JoinSpecification(slice.ReferenceDimension, string.Format("C{0}", joinIndex++), slice.ReferenceDimensionKey, string.Format("WI.{0}", slice.ColumnName))));
				}

				foreach(CustomNumericMeasure measure in customConfiguration.CustomNumericMeasures.Where(slice => slice.AssetType == assetType || slice.AssetType == "PrimaryWorkitem")) {
					CustomMeasures.Add(new ViewMeasureColumn(string.Format("WI.{0}", measure.AttributeName), measure.AttributeName));
				}
			}
		}

		/// <summary>
		/// Story view; adds the customer, risk and type slices that only stories carry.
		/// </summary>
		public class StoryView : PrimaryWorkitemView {
			/// <summary>
			/// Runs after the base constructor, so these slices follow the shared ones. Their join
			/// aliases M, SRISK and STYPE must not clash with the base aliases.
			/// </summary>
			public StoryView(ICustomConfiguration customConfiguration) : base("Fact.StoryView", "Story View", "Story", customConfiguration) {
				Slices.Add(
					new ViewDimensionColumn(
						"MemberName",
						"Customer",
						new JoinSpecification("Dim.Member", "M", "MemberKey", "WI.CustomerKey")
					)
				);

				Slices.Add(
					new ViewDimensionColumn(
						"StoryRiskName",
						"Risk",
						new JoinSpecification("Dim.StoryRisk", "SRISK", "StoryRiskKey", "WI.StoryRiskKey")
					)
				);
				
				Slices.Add(
					new ViewDimensionColumn(
						"StoryTypeName",
						"Type",
						new JoinSpecification("Dim.StoryType", "STYPE", "StoryTypeKey", "WI.StoryTypeKey")
					)
				);
			}
		}

		/// <summary>
		/// Defect view; adds the defect type and resolution slices.
		/// </summary>
		public class DefectView : PrimaryWorkitemView {
			/// <summary>
			/// Same pattern as StoryView, with aliases DTYPE and DR. Both keys are read from
			/// Defect, one of PrimaryWorkitem's optional tables.
			/// </summary>
			public DefectView(ICustomConfiguration customConfiguration) : base("Fact.DefectView", "Defect View", "Defect", customConfiguration) {
				Slices.Add(
					new ViewDimensionColumn(
						"DefectTypeName",
						"Type",
						new JoinSpecification("Dim.DefectType", "DTYPE", "DefectTypeKey", "WI.DefectTypeKey")
					)
				);

				Slices.Add(
					new ViewDimensionColumn(
						"DefectResolutionName",
						"Resolution",
						new JoinSpecification("Dim.DefectResolution", "DR", "DefectResolutionKey", "WI.DefectResolutionKey")
					)
				);
			}
		}

		/// <summary>
		/// TestSet view; adds the regression suite, regression plan and environment slices.
		/// </summary>
		public class TestSetView : PrimaryWorkitemView {
			/// <summary>
			/// Same pattern, with aliases RS, RP and ENV. The PrimaryWorkitem fact reaches
			/// RegressionPlanKey through the test set's regression suite, so the view only joins
			/// the stored key.
			/// </summary>
			public TestSetView(ICustomConfiguration customConfiguration) : base("Fact.TestSetView", "TestSet View", "TestSet", customConfiguration) {
				Slices.Add(
					new ViewDimensionColumn(
						"RegressionSuiteName",
						"RegressionSuite",
						new JoinSpecification("Dim.RegressionSuite", "RS", "RegressionSuiteKey", "WI.RegressionSuiteKey")
					)
				);

				Slices.Add(
					new ViewDimensionColumn(
						"RegressionPlanName",
						"RegressionPlan",
						new JoinSpecification("Dim.RegressionPlan", "RP", "RegressionPlanKey", "WI.RegressionPlanKey")
					)
				);

				Slices.Add(
					new ViewDimensionColumn(
						"EnvironmentName",
						"Environment",
						new JoinSpecification("Dim.Environment", "ENV", "EnvironmentKey", "WI.EnvironmentKey")
					)
				);
			}
		}
		
		/// <summary>
		/// Daily per-project summary; the calculated measures are filled by five updaters, each
		/// grouped under the first measure that names it.
		/// </summary>
		public class ProjectSummary : FactSpecification {
			/// <summary>
			/// One row per project per loaded date. Each of the five updaters finds the rows whose
			/// own marker column (TotalEstimate, StoryCount, EpicCount, IssueCount or RequestCount,
			/// Done) is still null and fills them year by year.
			/// </summary>
			public ProjectSummary(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions)
			{
				FactName = "ProjectSummary";
				SourceTables = new[] { "Scope", "BaseAsset" };
				Description = "Project Summary Trends";
				AddDateSlice();
				// ProjectKey is Scope.ID; every rollup below matches it to
				// Tree.ProjectParent.AncestorKey.
				Slice("ProjectKey").From("Scope.ID")
					.References<Dim.Project>()
					.IsInPrimaryKey();
				AddAssetStateSlice("AssetStateKey", "BaseAsset.AssetState");
				Slice("ProjectStatusKey").From("Scope.StatusID").References<Dim.ProjectStatus>();

				// Each rollup is to the ancestor project through Tree.ProjectParent, so a
				// project's figures include all of its descendant projects.
				CalculatedMeasure("TotalEstimate").From(new EstimateUpdate());
				CalculatedMeasure("NotStartedEstimate");
				CalculatedMeasure("InProgressEstimate");
				CalculatedMeasure("OpenEstimate");
				CalculatedMeasure("ClosedEstimate");
				CalculatedMeasure("WorkitemCount");
				CalculatedMeasure("NotStartedWorkitemCount");
				CalculatedMeasure("InProgressWorkitemCount");
				CalculatedMeasure("OpenWorkitemCount");
				CalculatedMeasure("ClosedWorkitemCount");

				CalculatedMeasure("StoryCount").From(new EstimateByAsset());
				CalculatedMeasure("StoryCountNotStarted");
				CalculatedMeasure("StoryCountInProgress");
				CalculatedMeasure("StoryCountOpen");
				CalculatedMeasure("StoryCountClosed");
				CalculatedMeasure("DefectCount");
				CalculatedMeasure("DefectCountNotStarted");
				CalculatedMeasure("DefectCountInProgress");
				CalculatedMeasure("DefectCountOpen");
				CalculatedMeasure("DefectCountClosed");
				CalculatedMeasure("TestSetCount");
				CalculatedMeasure("TestSetCountNotStarted");
				CalculatedMeasure("TestSetCountInProgress");
				CalculatedMeasure("TestSetCountOpen");
				CalculatedMeasure("TestSetCountClosed");
				CalculatedMeasure("UnestimatedWorkitemCount");
				CalculatedMeasure("ToDo");
				// Done is filled by EffortUpdate even though it sits between the measures set by
				// EstimateByAsset.
				CalculatedMeasure("Done").From(new EffortUpdate());
				CalculatedMeasure("TotalDetailEstimate");
				CalculatedMeasure("OpenDetailEstimate");
				CalculatedMeasure("ClosedDetailEstimate");

				// EpicCount and its four state splits are counted from Fact.Epic. If Fact.Epic has
				// no rows for a date when this updater fills it, the counts are stored as 0 and
				// the date is not picked up again.
				CalculatedMeasure("EpicCount").From(new EstimateByEpic());
				CalculatedMeasure("EpicCountNotStarted");
				CalculatedMeasure("EpicCountInProgress");
				CalculatedMeasure("EpicCountOpen");
				CalculatedMeasure("EpicCountClosed");

				// The string becomes part of the names used: the Fact.Issue table, its IssueKey
				// column, and the IssueCount, IssueCountOpen and IssueCountClosed measures
				// declared here.
				CalculatedMeasure("IssueCount").From(new EstimateByFactType("Issue"));
				CalculatedMeasure("IssueCountOpen");
				CalculatedMeasure("IssueCountClosed");

				// As for Issue, this uses Fact.Request, its RequestKey column and the three
				// RequestCount measures.
				CalculatedMeasure("RequestCount").From(new EstimateByFactType("Request"));
				CalculatedMeasure("RequestCountOpen");
				CalculatedMeasure("RequestCountClosed");

				AddCustomSlicesAndMeasures(customConfiguration, "Fact.Project");

				// These two measures are copied from Scope and are added after the custom slices
				// and measures.
				Measure("TargetSwag").From("Scope.TargetSwag");
				Measure("TargetEstimate").From("Scope.TargetEstimate");
			}

			#region EstimateUpdate
			/// <summary>
			/// Same estimate and count rollup as Epic.EstimateUpdate, grouped by project ancestor
			/// instead of epic ancestor.
			/// </summary>
			private class EstimateUpdate : UpdaterBase {
				/// <summary>
				/// TableName here holds descriptive text for this updater, not a bare table name.
				/// </summary>
				internal EstimateUpdate() {
					TableName = "Fact.ProjectSummary with Estimate values";
				}

				/// <summary>
				/// Partitioned by year instead of by day, so each UPDATE covers every unfilled date
				/// in one year.
				/// </summary>
				public override string PartitionQuery() {
					// Example: unfilled rows on 20201231 and 20210101 give the partitions 2020 and
					// then 2021. Each UPDATE matches one YearNumber through its join to Dim.Date.
					return "select distinct YearNumber from Fact.ProjectSummary f join Dim.Date d on f.DateKey=d.DateKey where TotalEstimate is null order by YearNumber";
				}

				public override string UpdateStatement() {
					return @"UPDATE ProjectTrends set 
							ProjectTrends.TotalEstimate = isnull(X.Estimate, 0)
							, ProjectTrends.WorkitemCount = isnull(X.WorkitemCount, 0)
							, ProjectTrends.ToDo = isnull(X.ToDo, 0)
							, ProjectTrends.UnestimatedWorkitemCount = isnull(X.UnestimatedWorkitemCount, 0)
							, ProjectTrends.TotalDetailEstimate = isnull(X.DetailEstimate, 0)
							, ProjectTrends.NotStartedEstimate = IsNull(X.NotStartedEstimate, 0)
							, ProjectTrends.InProgressEstimate = IsNull(X.InProgressEstimate, 0)
							, ProjectTrends.OpenEstimate = IsNull(X.OpenEstimate, 0)
							, ProjectTrends.ClosedEstimate = IsNull(X.ClosedEstimate, 0)
							, ProjectTrends.NotStartedWorkitemCount = isnull(X.NotStartedWorkitemCount, 0)
							, ProjectTrends.InProgressWorkitemCount = isnull(X.InProgressWorkitemCount, 0)
							, ProjectTrends.OpenWorkitemCount = isnull(X.OpenWorkitemCount, 0)
							, ProjectTrends.ClosedWorkitemCount = isnull(X.ClosedWorkitemCount, 0)
							, ProjectTrends.OpenDetailEstimate = isnull(X.OpenDetailEstimate, 0)
						, ProjectTrends.ClosedDetailEstimate = isnull(X.ClosedDetailEstimate, 0)
						from Fact.ProjectSummary ProjectTrends
						join Dim.Date d on ProjectTrends.DateKey=d.DateKey
						outer apply (
									select SUM(WI.Estimate) as Estimate
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Future' THEN WI.Estimate ELSE 0 END ) as NotStartedEstimate
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Active' THEN WI.Estimate ELSE 0 END ) as InProgressEstimate
									, SUM(CASE WHEN S.EffectiveAssetStateName <> 'Closed' THEN WI.Estimate ELSE 0 END ) as OpenEstimate
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Closed' THEN WI.Estimate ELSE 0 END ) as ClosedEstimate
									, COUNT(WI.WorkitemKey) as WorkitemCount
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Future' THEN 1 ELSE 0 END ) as NotStartedWorkitemCount
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Active' THEN 1 ELSE 0 END ) as InProgressWorkitemCount
									, SUM(CASE WHEN S.EffectiveAssetStateName <> 'Closed' THEN 1 ELSE 0 END ) as OpenWorkitemCount
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Closed' THEN 1 ELSE 0 END ) as ClosedWorkitemCount
									, SUM(CASE WHEN WI.Estimate IS NULL THEN 1 ELSE 0 END ) as UnestimatedWorkitemCount
									, CASE WHEN SUM(WI.DetailEstimate) IS NOT NULL OR SUM(Task.DetailEstimate) IS NOT NULL OR SUM(Test.DetailEstimate) IS NOT NULL 
										THEN ISNULL(SUM(WI.DetailEstimate), 0) + ISNULL(SUM(Task.DetailEstimate), 0) + ISNULL(SUM(Test.DetailEstimate), 0) 
										ELSE NULL END as DetailEstimate
									, SUM(CASE WHEN S.EffectiveAssetStateName <> 'Closed' THEN 
											(CASE WHEN WI.DetailEstimate IS NOT NULL OR Task.DetailEstimate IS NOT NULL OR Test.DetailEstimate IS NOT NULL 
											THEN ISNULL(WI.DetailEstimate, 0) + ISNULL(Task.DetailEstimate, 0) + ISNULL(Test.DetailEstimate, 0) 
											ELSE NULL END) ELSE NULL END) as OpenDetailEstimate
									, SUM(CASE WHEN S.EffectiveAssetStateName = 'Closed' THEN 
											(CASE WHEN WI.DetailEstimate IS NOT NULL OR Task.DetailEstimate IS NOT NULL OR Test.DetailEstimate IS NOT NULL 
											THEN ISNULL(WI.DetailEstimate, 0) + ISNULL(Task.DetailEstimate, 0) + ISNULL(Test.DetailEstimate, 0) 
											ELSE NULL END) ELSE NULL END) as ClosedDetailEstimate
									, CASE WHEN SUM(WI.ToDo) IS NOT NULL OR SUM(Task.ToDo) IS NOT NULL OR SUM(Test.ToDo) IS NOT NULL 
										THEN ISNULL(SUM(WI.ToDo), 0) + ISNULL(SUM(Task.ToDo), 0) + ISNULL(SUM(Test.ToDo), 0) 
										ELSE NULL END as ToDo
							from Fact.PrimaryWorkitem WI
							join Tree.ProjectParent EP on WI.ProjectKey=EP.DescendantKey
							Join Dim.EffectiveAssetState S On WI.WorkitemStatusKey=S.StatusKey and WI.PrimaryAssetStateKey = S.AssetStateKey
							outer apply (
								select sum(ToDo) as ToDo
									, sum(DetailEstimate) as DetailEstimate 
									from Fact.Task T 
									where T.DateKey=WI.DateKey and T.PrimaryWorkitemKey=WI.PrimaryWorkitemKey
									) Task 
							outer apply (
								select sum(ToDo) as ToDo
								, sum(DetailEstimate) as DetailEstimate 
								from Fact.Test T 
								where T.DateKey=WI.DateKey and T.PrimaryWorkitemKey=WI.PrimaryWorkitemKey
								) Test
							where WI.DateKey = ProjectTrends.DateKey and EP.AncestorKey = ProjectTrends.ProjectKey
						) as X 
						where ProjectTrends.TotalEstimate is null and YearNumber=?";
				}

				/// <summary>
				/// These match the UPDATE's lookups: project ancestry by descendant, workitems by
				/// date and project with the columns it reads included, and the TotalEstimate
				/// marker.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					return new[] {
						@"if (INDEXPROPERTY(Object_ID('Tree.ProjectParent'), 'IX_Tree_ProjectParent_DescendantKey', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX [IX_Tree_ProjectParent_DescendantKey] ON [Tree].[ProjectParent] ([DescendantKey] ASC) INCLUDE ([AncestorKey],[Distance])",
						@"if (INDEXPROPERTY(Object_ID('Fact.PrimaryWorkitem'), 'IX_Fact_PrimaryWorkitem_DateKey_ProjectKey_2', 'IndexID') is null)
								CREATE INDEX IX_Fact_PrimaryWorkitem_DateKey_ProjectKey_2 ON Fact.PrimaryWorkitem(DateKey,ProjectKey) INCLUDE (AssetTypeKey,PrimaryWorkitemKey,IterationKey,TeamKey,WorkitemSourceKey,WorkitemPriorityKey,WorkitemStatusKey,DefectTypeKey,PrimaryAssetStateKey,Estimate,DetailEstimate,ToDo)",
						@"if (INDEXPROPERTY(Object_ID('Fact.ProjectSummary'), 'IX_Fact_ProjectSummary_TotalEstimate', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX IX_Fact_ProjectSummary_TotalEstimate ON [Fact].[ProjectSummary] ([TotalEstimate]) INCLUDE ([DateKey],[ProjectKey])"
					};
				}
			}
			#endregion

			#region EstimateByAsset

			/// <summary>
			/// Story, Defect and TestSet counts per project and date, split by effective state.
			/// </summary>
			private class EstimateByAsset : UpdaterBase {
				internal EstimateByAsset() {
					TableName = "Fact.ProjectSummary with Workitem Type values";
				}

				/// <summary>
				/// StoryCount doubles as the marker that this updater has not yet run for a row.
				/// </summary>
				public override string PartitionQuery() {
					return "select distinct YearNumber from Fact.ProjectSummary f join Dim.Date d on f.DateKey=d.DateKey where StoryCount is null order by YearNumber";
				}

				/// <summary>
				/// The grouped subquery counts each Fact.PrimaryWorkitem row once for each ancestor
				/// project, split by Dim.AssetType name and effective state; rows of other asset
				/// types add to none of these columns. Suppose Tree.ProjectParent gives project B
				/// the ancestors A and B. Then two active stories and one closed defect in B on a
				/// date give both A and B StoryCount 2, StoryCountInProgress 2, StoryCountOpen 2,
				/// DefectCount 1 and DefectCountClosed 1. The text has no placeholders, so
				/// string.Format returns it unchanged.
				/// </summary>
				public override string UpdateStatement() {
					// The left join leaves projects with no workitems on a date at zero through
					// isnull, and lets the update still stamp them so they leave the null-marker
					// set.
					return string.Format(@"UPDATE ProjectTrends 
                        set ProjectTrends.StoryCount = isnull(X.StoryAssetCount, 0),
                            StoryCountNotStarted = isnull(X.StoryCountNotStarted, 0), 
                            StoryCountInProgress = isnull(X.StoryCountInProgress, 0), 
                            StoryCountOpen = isnull(X.StoryCountOpen, 0), 
                            StoryCountClosed = isnull(X.StoryCountClosed, 0),
                            ProjectTrends.DefectCount = isnull(X.DefectAssetCount, 0),
                            DefectCountNotStarted = isnull(X.DefectCountNotStarted, 0), 
                            DefectCountInProgress = isnull(X.DefectCountInProgress, 0), 
                            DefectCountOpen = isnull(X.DefectCountOpen, 0), 
                            DefectCountClosed = isnull(X.DefectCountClosed, 0),
                            ProjectTrends.TestSetCount = isnull(X.TestSetAssetCount, 0),
                            TestSetCountNotStarted = isnull(X.TestSetCountNotStarted, 0), 
                            TestSetCountInProgress = isnull(X.TestSetCountInProgress, 0), 
                            TestSetCountOpen = isnull(X.TestSetCountOpen, 0), 
                            TestSetCountClosed = isnull(X.TestSetCountClosed, 0)
                        from Fact.ProjectSummary ProjectTrends
					join Dim.Date d on ProjectTrends.DateKey=d.DateKey
                        left join (select WI.DateKey as DateKey
                        , EP.AncestorKey as ProjectKey
                        , SUM(CASE WHEN S.AssetTypeName = 'Story' THEN 1 ELSE 0 END )   as StoryAssetCount
                        , SUM(CASE WHEN S.AssetTypeName = 'Defect' THEN 1 ELSE 0 END )  as DefectAssetCount
                        , SUM(CASE WHEN S.AssetTypeName = 'TestSet' THEN 1 ELSE 0 END ) as TestSetAssetCount
                        , SUM(CASE WHEN S.AssetTypeName = 'Story' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Future' THEN 1 ELSE 0 END ) ELSE 0 END ) as StoryCountNotStarted
                        , SUM(CASE WHEN S.AssetTypeName = 'Story' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Active' THEN 1 ELSE 0 END ) ELSE 0 END ) as StoryCountInProgress
                        , SUM(CASE WHEN S.AssetTypeName = 'Story' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName <> 'Closed' THEN 1 ELSE 0 END ) ELSE 0 END ) as StoryCountOpen
                        , SUM(CASE WHEN S.AssetTypeName = 'Story' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Closed' THEN 1 ELSE 0 END ) ELSE 0 END ) as StoryCountClosed
                        , SUM(CASE WHEN S.AssetTypeName = 'Defect' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Future' THEN 1 ELSE 0 END ) ELSE 0 END ) as DefectCountNotStarted
                        , SUM(CASE WHEN S.AssetTypeName = 'Defect' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Active' THEN 1 ELSE 0 END ) ELSE 0 END ) as DefectCountInProgress
                        , SUM(CASE WHEN S.AssetTypeName = 'Defect' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName <> 'Closed' THEN 1 ELSE 0 END ) ELSE 0 END ) as DefectCountOpen
                        , SUM(CASE WHEN S.AssetTypeName = 'Defect' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Closed' THEN 1 ELSE 0 END ) ELSE 0 END ) as DefectCountClosed
                        , SUM(CASE WHEN S.AssetTypeName = 'TestSet' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Future' THEN 1 ELSE 0 END ) ELSE 0 END ) as TestSetCountNotStarted
                        , SUM(CASE WHEN S.AssetTypeName = 'TestSet' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Active' THEN 1 ELSE 0 END ) ELSE 0 END ) as TestSetCountInProgress
                        , SUM(CASE WHEN S.AssetTypeName = 'TestSet' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName <> 'Closed' THEN 1 ELSE 0 END ) ELSE 0 END ) as TestSetCountOpen
                        , SUM(CASE WHEN S.AssetTypeName = 'TestSet' THEN 
	                        (CASE WHEN Q.EffectiveAssetStateName = 'Closed' THEN 1 ELSE 0 END ) ELSE 0 END ) as TestSetCountClosed
                        from Fact.PrimaryWorkitem WI
                        join Tree.ProjectParent EP on WI.ProjectKey=EP.DescendantKey
                        join Dim.AssetType S on WI.AssetTypeKey=S.AssetTypeKey
                        join Dim.EffectiveAssetState Q on WI.WorkitemStatusKey=Q.StatusKey and WI.PrimaryAssetStateKey = Q.AssetStateKey
                        group by WI.DateKey, EP.AncestorKey
                        )X on ProjectTrends.DateKey = X.DateKey and ProjectTrends.ProjectKey = X.ProjectKey
                        where StoryCount is null and YearNumber=?");
				}

				/// <summary>
				/// The first index serves the StoryCount marker lookup; the second serves the join
				/// on status and asset state.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					return new[] {
						@"if (INDEXPROPERTY(Object_ID('Fact.ProjectSummary'), 'IX_FactProjectSummary_StoryKey', 'IndexID') is null)
							CREATE NONCLUSTERED INDEX IX_FactProjectSummary_StoryKey ON [Fact].[ProjectSummary] ([StoryCount]) INCLUDE ([DateKey],[ProjectKey])",
						@"if (INDEXPROPERTY(Object_ID('Fact.PrimaryWorkitem'), 'IX_FactPrimaryWorkitemStatusAssetState', 'IndexID') is null)
							CREATE NONCLUSTERED INDEX IX_FactPrimaryWorkitemStatusAssetState ON [Fact].[PrimaryWorkitem] ([WorkitemStatusKey],[PrimaryAssetStateKey]) INCLUDE ([DateKey],[AssetTypeKey],[ProjectKey])"
					};
				}
			}
			#endregion
			
			#region EstimateByAssetType[Issue|Request]
			
			/// <summary>
			/// Counts Issue or Request rows per project; the fact name is formatted into table,
			/// column and index names, so it must match both a Fact table and the {fact}Count
			/// columns.
			/// </summary>
			private class EstimateByFactType : UpdaterBase {
				/// <summary>
				/// The fact name that is formatted into SQL identifiers; it is set once in the
				/// constructor.
				/// </summary>
				private readonly string _fact;

				internal EstimateByFactType(string fact) {
					_fact = fact;
					TableName = string.Format("Fact.ProjectSummary with Estimate values by Asset Type ({0})", _fact);
				}

				/// <summary>
				/// For "Issue" this selects the years that still have rows with a null IssueCount.
				/// </summary>
				public override string PartitionQuery() {
					return string.Format("select distinct YearNumber from Fact.ProjectSummary f join Dim.Date d on f.DateKey=d.DateKey where {0}Count is null order by YearNumber",
						_fact);
				}

				/// <summary>
				/// Counts rows of Fact.&lt;fact&gt; per date and ancestor project through count of
				/// &lt;fact&gt;Key, so Issue and Request each need a key column with that name. For
				/// Issue on one date, three issues in Active, Closed and one other state give
				/// IssueCount 3, IssueCountOpen 1 and IssueCountClosed 1.
				/// </summary>
				public override string UpdateStatement() {
					// Only Active counts as open and only Closed as closed, using raw asset state;
					// other states add to the total count alone.
					return string.Format(@"UPDATE ProjectTrends set 
                        ProjectTrends.{0}Count = isnull(X.AssetCount, 0),
						{0}CountOpen = isnull(X.CountOpen, 0), 
                        {0}CountClosed = isnull(X.CountClosed, 0)
                    from Fact.ProjectSummary ProjectTrends
					join Dim.Date d on ProjectTrends.DateKey=d.DateKey
                    left join (select WI.DateKey as DateKey
                        , EP.AncestorKey as ProjectKey
                        --, sum(WI.Estimate) as Estimate
                        , count(WI.{0}Key) as AssetCount
                        , SUM(CASE WHEN Q.AssetStateName = 'Active' THEN 1 ELSE 0 END ) as CountOpen
                        , SUM(CASE WHEN Q.AssetStateName = 'Closed' THEN 1 ELSE 0 END ) as CountClosed
                        from Fact.{0} WI
                        join Tree.ProjectParent EP on WI.ProjectKey=EP.DescendantKey
                        join Dim.AssetState Q on WI.AssetStateKey=Q.AssetStateKey
						group by WI.DateKey, EP.AncestorKey
                    )X on ProjectTrends.DateKey = X.DateKey and ProjectTrends.ProjectKey = X.ProjectKey 
                    where ProjectTrends.{0}Count is NULL and YearNumber=?",
						_fact);
				}

				/// <summary>
				/// The first two index names include the fact name, so Issue and Request each get
				/// their own. The Dim.Date YearNumber index has one fixed name, is created once,
				/// and serves the year filter of the ProjectSummary updaters.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					return new[] {
						string.Format(@"if (INDEXPROPERTY(Object_ID('Fact.ProjectSummary'), 'IX_FactProjectSummary{0}Count', 'IndexID') is null)
										CREATE NONCLUSTERED INDEX IX_FactProjectSummary{0}Count ON [Fact].[ProjectSummary] ([{0}Count]) INCLUDE ([DateKey],[ProjectKey])", _fact),
						string.Format(@"if (INDEXPROPERTY(Object_ID('Fact.{0}'), 'IX_Fact{0}AssetState', 'IndexID') is null)
										CREATE NONCLUSTERED INDEX IX_Fact{0}AssetState ON [Fact].[{0}]([AssetStateKey]) INCLUDE([DateKey],[ProjectKey])", _fact),
						@"if (INDEXPROPERTY(Object_ID('Dim.Date'), 'IX_DimDateYearNumber', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX IX_DimDateYearNumber ON [Dim].[Date] ([YearNumber]) INCLUDE([DateKey])"
					};
				}
			}
			#endregion
			
			#region EstimateByEpic
			
			/// <summary>
			/// Epic counts per project and date, with states taken from Dim.EffectiveAssetState.
			/// </summary>
			private class EstimateByEpic : UpdaterBase {
				internal EstimateByEpic() {
					TableName = "Fact.ProjectSummary with Estimate values by Asset Type (Epic)";
				}

				public override string PartitionQuery() {
					return "select distinct YearNumber from Fact.ProjectSummary f join Dim.Date d on f.DateKey=d.DateKey where EpicCount is null order by YearNumber";
				}

				/// <summary>
				/// Fact.Epic holds one row per epic per date, so AssetCount is the number of epics
				/// on that date whose project has the summary row's project as an ancestor. Unlike
				/// EstimateByFactType, states come from Dim.EffectiveAssetState through
				/// EpicStatusKey and AssetStateKey, which yields the NotStarted and InProgress
				/// splits. The text has no placeholders, so string.Format leaves it unchanged.
				/// </summary>
				public override string UpdateStatement() {
					return string.Format(@"UPDATE ProjectTrends set 
                        ProjectTrends.EpicCount = isnull(X.AssetCount, 0),
                        EpicCountNotStarted = isnull(X.CountNotStarted, 0), 
                        EpicCountInProgress = isnull(X.CountInProgress, 0), 
						EpicCountOpen = isnull(X.CountOpen, 0), 
                        EpicCountClosed = isnull(X.CountClosed, 0)
                    from Fact.ProjectSummary ProjectTrends
					join Dim.Date d on ProjectTrends.DateKey=d.DateKey
                    left join (select WI.DateKey as DateKey
                        , EP.AncestorKey as ProjectKey
                        , count(WI.EpicKey) as AssetCount
                        , SUM(CASE WHEN Q.EffectiveAssetStateName = 'Future' THEN 1 ELSE 0 END ) as CountNotStarted
                        , SUM(CASE WHEN Q.EffectiveAssetStateName = 'Active' THEN 1 ELSE 0 END ) as CountInProgress
                        , SUM(CASE WHEN Q.EffectiveAssetStateName <> 'Closed' THEN 1 ELSE 0 END ) as CountOpen
                        , SUM(CASE WHEN Q.EffectiveAssetStateName = 'Closed' THEN 1 ELSE 0 END ) as CountClosed
                        from Fact.Epic WI
                        join Tree.ProjectParent EP on WI.ProjectKey=EP.DescendantKey
                        join Dim.EffectiveAssetState Q on WI.EpicStatusKey=Q.StatusKey and WI.AssetStateKey=Q.AssetStateKey
						group by WI.DateKey, EP.AncestorKey
                    )X on ProjectTrends.DateKey = X.DateKey and ProjectTrends.ProjectKey = X.ProjectKey 
                    where ProjectTrends.EpicCount is NULL and YearNumber=?");
				}

				/// <summary>
				/// Serves the EpicCount null-marker lookup.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					return new[] {
						@"if (INDEXPROPERTY(Object_ID('Fact.ProjectSummary'), 'IX_FactProjectSummaryEpicCount', 'IndexID') is null)
							CREATE NONCLUSTERED INDEX IX_FactProjectSummaryEpicCount ON [Fact].[ProjectSummary] ([EpicCount]) INCLUDE ([DateKey],[ProjectKey])"
					};
				}
			}
			#endregion
			
			#region EffortUpdate
			/// <summary>
			/// Done is cumulative: all effort up to and including the summary date, across
			/// descendant projects, leaving out projects marked Deleted.
			/// </summary>
			private class EffortUpdate : UpdaterBase {
				internal EffortUpdate() {
					TableName = "Fact.ProjectSummary with Effort values";
				}

				public override string PartitionQuery() {
					return "select distinct YearNumber from Fact.ProjectSummary f join Dim.Date d on f.DateKey=d.DateKey where Done is null order by YearNumber";
				}

				/// <summary>
				/// The correlated subquery runs once per summary row. With effort of 2 logged on
				/// 20210301 and 3 on 20210305 in project B, and A listed as B's ancestor, A's row
				/// for 20210304 gets Done 2 and its row for 20210305 gets 5. The Deleted check
				/// applies to the descendant project that logged the effort.
				/// </summary>
				public override string UpdateStatement()
				{
					// A project with no effort gets 0, so the row leaves the null-marker set and
					// is not picked up again.
					return @"update Fact.ProjectSummary set Done=(
	                            select isnull(SUM(E.Effort), 0)
	                            from Fact.Effort E
	                            join Tree.ProjectParent PP on PP.DescendantKey=E.ProjectKey
	                            join Dim.Project P on P.ProjectKey = PP.DescendantKey
	                            where E.DateKey <= Fact.ProjectSummary.DateKey and PP.AncestorKey = Fact.ProjectSummary.ProjectKey and P.ProjectAssetState!='Deleted')
			from Fact.ProjectSummary
			join Dim.Date d on Fact.ProjectSummary.DateKey=d.DateKey
                            where Fact.ProjectSummary.Done is NULL and YearNumber=?";
				}

				/// <summary>
				/// Serves the Done null-marker lookup.
				/// </summary>
				public override string[] PreUpdateIndexes() {
					return new[] {
						@"if (INDEXPROPERTY(Object_ID('Fact.ProjectSummary'), 'IX_FactProjectSummaryDone', 'IndexID') is null)
								CREATE NONCLUSTERED INDEX IX_FactProjectSummaryDone ON [Fact].[ProjectSummary] ([Done]) INCLUDE ([DateKey],[ProjectKey])"
					};
				}
			}

			#endregion
		}

		/// <summary>
		/// Task trend view over Fact.Task.
		/// </summary>
		public class TaskView : FactView {

			/// <summary>
			/// Same pattern as PrimaryWorkitemView, but the view reads Fact.Task and builds the OID
			/// from the secondary workitem. The first PWI column is an expression that names PWI
			/// itself, so this join must keep the alias PWI. The Tags join likewise depends on the
			/// SWI alias.
			/// </summary>
			public TaskView(ICustomConfiguration customConfiguration)
                : base("Fact.TaskView", "Task View") {
                this.Slices.AddRange(new[] {
                    new ViewDimensionColumn(
                        "Date",
                        "Date",
                        new JoinSpecification("Dim.Date", "D", "DateKey", "T.DateKey")
                    ),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.SecondaryWorkitem", "SWI", "SecondaryWorkitemKey", "T.SecondaryWorkitemKey")) {
						ColumnNames = {
							new ColumnName("SecondaryWorkitemDisplayId", "ID"),
							new TitleColumnName("SecondaryWorkitemName", "Title"),
							new ColumnName("SecondaryWorkitemCreateDateUTC", "DateCreated"),
							new ColumnName("SecondaryWorkitemCreatedByName", "CreatedBy"),
							new ColumnName("SecondaryWorkitemClosedDateUTC", "DateClosed"),
							new ColumnName("SecondaryWorkitemClosedByName", "ClosedBy"),
						},
					},
                    new ViewDimensionColumn(
                        "ProjectName",
                        "Project",
                        new JoinSpecification("Dim.Project", "P", "ProjectKey", "T.ProjectKey")
                    ),
                    new ViewDimensionColumn(
                        "IterationName",
                        "Iteration",
                        new JoinSpecification("Dim.Iteration", "I", "IterationKey", "T.IterationKey")
                    ),
                    new ViewDimensionColumn(
                        "TeamName",
                        "Team",
                        new JoinSpecification("Dim.Team", "TE", "TeamKey", "T.TeamKey")
                    ),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.PrimaryWorkitem", "PWI", "PrimaryWorkitemKey", "T.PrimaryWorkitemKey")) {
						ColumnNames = {
							new ColumnName("PrimaryWorkitemType+':'+CAST(PWI.PrimaryWorkitemOid AS VARCHAR(10))", "WorkitemOID"),
							new ColumnName("PrimaryWorkitemDisplayId", "WorkitemID"),
							new TitleColumnName("PrimaryWorkitemName", "WorkitemTitle"),
						},
					},
					new ViewDimensionColumn(
						"TaskStatusName",
						"Status",
						new JoinSpecification("Dim.TaskStatus", "TSTAT", "TaskStatusKey", "T.TaskStatusKey")
					),
					new ViewDimensionColumn(
						"TaskTypeName",
						"Type",
						new JoinSpecification("Dim.TaskType", "TT", "TaskTypeKey", "T.TaskTypeKey")
					),
					new ViewDimensionColumn(
						"TaskSourceName",
						"Source",
						new JoinSpecification("Dim.TaskSource", "TS", "TaskSourceKey", "T.TaskSourceKey")
					),
                    new ViewDimensionColumn(
                        "AssetStateName",
                        "State",
                        new JoinSpecification("Dim.AssetState", "ASTATE", "AssetStateKey", "T.SecondaryAssetStateKey")
                    ),
					new ViewDimensionColumn(
						"SecondaryWorkitemTagList",
						"Tags",
						new JoinSpecification("Dim.SecondaryWorkitemTagListView", "TAGS", "SecondaryWorkitemKey", "SWI.SecondaryWorkitemKey")),
				});
                
				LoadCustomFields(customConfiguration);
			}

			public override string CreateSql {
				get {
					StringBuilder columnNames = new StringBuilder("T.ProjectKey");
					StringBuilder joins = new StringBuilder();
					columnNames.Append(", OID='Task:' + CAST(SWI.SecondaryWorkitemOid AS VARCHAR(10))");
					foreach (ViewDimensionColumn dim in this.AllSlices)
					{
						columnNames.Append(string.Format(", {0}", dim.SelectStatement));
						joins.Append(dim.JoinStatement);
					}

					columnNames.Append(", T.DetailEstimate as DetailEstimate");
					columnNames.Append(", T.ToDo as ToDo");
					columnNames.Append(", T.Done as Done");
            
					foreach (ViewMeasureColumn measure in CustomMeasures)
					{
						if (0 < columnNames.Length)
						{
							columnNames.Append(",");
						}
						columnNames.Append(measure.SelectStatement);
					}

					return string.Format("Create View {0} as SELECT {1} FROM Fact.Task as T {2}", Name, columnNames, joins);
				}
			}

			/// <summary>
			/// Runs after the fixed slices, so ViewColumnNameExists is asked about names once those
			/// slices are in place. For example, Custom_Status becomes Status, and then
			/// CustomStatus if ViewColumnNameExists reports Status as taken. List and boolean
			/// slices share one alias counter.
			/// </summary>
			private void LoadCustomFields(ICustomConfiguration customConfiguration) {
				int joinIndex = 0;

				foreach (CustomListSlice slice in customConfiguration.CustomListSlices.Where(slice => slice.AssetType == "Task"))
				{
					// "Custom_" is stripped from the slice name for the view column; when that
					// clashes with an existing column, the name is prefixed with "Custom".
					var columnName = slice.SliceName.Replace("Custom_", "");
					if (ViewColumnNameExists(columnName))
						columnName = "Custom" + columnName;
					CustomSlices.Add(new ViewDimensionColumn(
					string.Format("{0}Name", slice.ReferenceDimension),
					columnName,
					new JoinSpecification(
						string.Format("Dim.{0}", slice.ReferenceDimension),
						string.Format("C{0}", joinIndex++),
						string.Format("{0}Key", slice.ReferenceDimension),
						string.Format("T.{0}", slice.ColumnName)
					)));
				}

				foreach (CustomBooleanSlice slice in customConfiguration.CustomBooleanSlices.Where(slice => slice.AssetType == "Task"))
				{
					var columnName = slice.SliceName.Replace("Custom_", "");
					if (ViewColumnNameExists(columnName))
						columnName = "Custom" + columnName;
					CustomSlices.Add(new ViewDimensionColumn(
					slice.ReferenceDimensionValue,
					columnName,
					new JoinSpecification(slice.ReferenceDimension, string.Format("C{0}", joinIndex++), slice.ReferenceDimensionKey, string.Format("T.{0}", slice.ColumnName))));
				}

				foreach (CustomNumericMeasure measure in customConfiguration.CustomNumericMeasures.Where(slice => slice.AssetType == "Task"))
				{
					// Measures keep AttributeName unchanged; the Custom_ stripping applies only to
					// slices.
					CustomMeasures.Add(new ViewMeasureColumn(string.Format("T.{0}", measure.AttributeName), measure.AttributeName));
				}
			}
		}

		/// <summary>
		/// Test trend view; it reads Fact.Workitem instead of Fact.Test and filters by asset type
		/// key.
		/// </summary>
		public class TestView : FactView {

			/// <summary>
			/// Same slices as TaskView, plus WorkitemType and the regression and environment
			/// slices. These columns are read from Fact.Workitem, whose columns are the union of
			/// the PrimaryWorkitem, Task and Test slices. For a test row, RegressionSuiteKey,
			/// RegressionPlanKey and EnvironmentKey come from the joined parent PrimaryWorkitem
			/// row, since Test declares none of them.
			/// </summary>
			public TestView(ICustomConfiguration customConfiguration)
				: base("Fact.TestView", "Test View") {
				this.Slices.AddRange(new[] {
					new ViewDimensionColumn(
						"Date",
						"Date",
						new JoinSpecification("Dim.Date", "D", "DateKey", "T.DateKey")
					),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.SecondaryWorkitem", "SWI", "SecondaryWorkitemKey", "T.SecondaryWorkitemKey")) {
						ColumnNames = {
							new ColumnName("SecondaryWorkitemDisplayId", "ID"),
							new TitleColumnName("SecondaryWorkitemName", "Title"),
							new ColumnName("SecondaryWorkitemCreateDateUTC", "DateCreated"),
							new ColumnName("SecondaryWorkitemCreatedByName", "CreatedBy"),
							new ColumnName("SecondaryWorkitemClosedDateUTC", "DateClosed"),
							new ColumnName("SecondaryWorkitemClosedByName", "ClosedBy"),
						},
					},
					new ViewDimensionColumn(
						"ProjectName",
						"Project",
						new JoinSpecification("Dim.Project", "P", "ProjectKey", "T.ProjectKey")
					),
					new ViewDimensionColumn(
						"IterationName",
						"Iteration",
						new JoinSpecification("Dim.Iteration", "I", "IterationKey", "T.IterationKey")
					),
					new ViewDimensionColumn(
						"TeamName",
						"Team",
						new JoinSpecification("Dim.Team", "TE", "TeamKey", "T.TeamKey")
					),
					new ViewDimensionColumn(
						new JoinSpecification("Dim.PrimaryWorkitem", "PWI", "PrimaryWorkitemKey", "T.PrimaryWorkitemKey")) {
						ColumnNames = {
							new ColumnName("PrimaryWorkitemType+':'+CAST(PWI.PrimaryWorkitemOid AS VARCHAR(10))", "WorkitemOID"),
							new ColumnName("PrimaryWorkitemDisplayId", "WorkitemID"),
							new TitleColumnName("PrimaryWorkitemName", "WorkitemTitle"),
							new ColumnName("PrimaryWorkitemType", "WorkitemType"),
						},
					},
					new ViewDimensionColumn(
						"TestStatusName",
						"Status",
						new JoinSpecification("Dim.TestStatus", "TSTAT", "TestStatusKey", "T.TestStatusKey")
					),
					new ViewDimensionColumn(
						"TestTypeName",
						"Type",
						new JoinSpecification("Dim.TestType", "TT", "TestTypeKey", "T.TestTypeKey")
					),
					new ViewDimensionColumn(
						"RegressionSuiteName",
						"RegressionSuite",
						new JoinSpecification("Dim.RegressionSuite", "RS", "RegressionSuiteKey", "T.RegressionSuiteKey")
					),
					new ViewDimensionColumn(
						"RegressionPlanName",
						"RegressionPlan",
						new JoinSpecification("Dim.RegressionPlan", "RP", "RegressionPlanKey", "T.RegressionPlanKey")
					),
					new ViewDimensionColumn(
						"EnvironmentName",
						"Environment",
						new JoinSpecification("Dim.Environment", "ENV", "EnvironmentKey", "T.EnvironmentKey")
					),
					new ViewDimensionColumn(
						"AssetStateName",
						"State",
						new JoinSpecification("Dim.AssetState", "ASTATE", "AssetStateKey", "T.SecondaryAssetStateKey")
					),
					new ViewDimensionColumn(
						"SecondaryWorkitemTagList",
						"Tags",
						new JoinSpecification("Dim.SecondaryWorkitemTagListView", "TAGS", "SecondaryWorkitemKey", "SWI.SecondaryWorkitemKey")), 
				});

				LoadCustomFields(customConfiguration);
			}

			public override string CreateSql {
				get {
					StringBuilder columnNames = new StringBuilder("T.ProjectKey");
					StringBuilder joins = new StringBuilder();
					columnNames.Append(", OID='Test:' + CAST(SWI.SecondaryWorkitemOid AS VARCHAR(10))");
					foreach (ViewDimensionColumn dim in this.AllSlices)
					{
						columnNames.Append(string.Format(", {0}", dim.SelectStatement));
						joins.Append(dim.JoinStatement);
					}

					columnNames.Append(", T.DetailEstimate as DetailEstimate");
					columnNames.Append(", T.ToDo as ToDo");
					columnNames.Append(", T.Done as Done");
            
					foreach (ViewMeasureColumn measure in CustomMeasures)
					{
						if (0 < columnNames.Length)
						{
							columnNames.Append(",");
						}
						columnNames.Append(measure.SelectStatement);
					}

					// AssetTypeKey 3 is the literal that selects test rows from the combined
					// Workitem fact.
					return string.Format("Create View {0} as SELECT {1} FROM Fact.Workitem as T {2} WHERE AssetTypeKey = 3", Name, columnNames, joins);
				}
			}

			/// <summary>
			/// Same rules as TaskView's custom fields, filtered to asset type Test.
			/// </summary>
			private void LoadCustomFields(ICustomConfiguration customConfiguration) {
				int joinIndex = 0;

				foreach (CustomListSlice slice in customConfiguration.CustomListSlices.Where(slice => slice.AssetType == "Test"))
				{
					var columnName = slice.SliceName.Replace("Custom_", "");
					if (ViewColumnNameExists(columnName))
						columnName = "Custom" + columnName;
					CustomSlices.Add(new ViewDimensionColumn(
					string.Format("{0}Name", slice.ReferenceDimension),
					columnName,
					new JoinSpecification(
						string.Format("Dim.{0}", slice.ReferenceDimension),
						string.Format("C{0}", joinIndex++),
						string.Format("{0}Key", slice.ReferenceDimension),
						string.Format("T.{0}", slice.ColumnName)
					)));
				}

				foreach (CustomBooleanSlice slice in customConfiguration.CustomBooleanSlices.Where(slice => slice.AssetType == "Test"))
				{
					var columnName = slice.SliceName.Replace("Custom_", "");
					if (ViewColumnNameExists(columnName))
						columnName = "Custom" + columnName;
					CustomSlices.Add(new ViewDimensionColumn(
					slice.ReferenceDimensionValue,
					columnName,
					new JoinSpecification(slice.ReferenceDimension, string.Format("C{0}", joinIndex++), slice.ReferenceDimensionKey, string.Format("T.{0}", slice.ColumnName))));
				}

				foreach (CustomNumericMeasure measure in customConfiguration.CustomNumericMeasures.Where(slice => slice.AssetType == "Test"))
				{
					CustomMeasures.Add(new ViewMeasureColumn(string.Format("T.{0}", measure.AttributeName), measure.AttributeName));
				}
			}
		}

		#region Workitems

		/// <summary>
		/// Days-in-status snapshot for primary workitems, stamped with the latest DateKey in
		/// Fact.PrimaryWorkitem; same rules as EpicDaysIn.
		/// </summary>
		public class PrimaryWorkitemDaysIn : TableLoaderBase {
			TableSchema _schema;
			/// <summary>
			/// The latest DateKey in Fact.PrimaryWorkitem when this loader was built; it stamps
			/// every inserted row.
			/// </summary>
			private readonly int _dateKey;

			private bool InstanceHasPrimaryWorkitems { get; set; }
			private bool NoPrimaryWorkitems { get { return !InstanceHasPrimaryWorkitems; } }

			/// <summary>
			/// Reads the table at construction, so Fact.PrimaryWorkitem must be loaded before this
			/// loader is created. An empty table leaves _dateKey at 0, and LoadData then inserts
			/// nothing.
			/// </summary>
			public PrimaryWorkitemDaysIn(DatamartConnection loadToConnection, Fact.PrimaryWorkitem primaryWorkitem)
				: base(loadToConnection, "Days In") {
				InstanceHasPrimaryWorkitems = (loadToConnection.Table(primaryWorkitem.TableName).AllRecords.Count() != 0);
				if(InstanceHasPrimaryWorkitems) {
					_dateKey = loadToConnection.Table(primaryWorkitem.TableName).AllRecords.GetMax<int>("DateKey");
				}
				ExcludeFromAdHoc();
			}

			public override TableSchema DesiredSchema { get { return _schema ?? (_schema = GetSchema()); } }
			protected override bool SupportsIncrementalSchemaChanges { get { return true; } }

			protected override void LoadData() {
				if(NoPrimaryWorkitems) {
					return;
				}

				// In the fact, WorkitemKey and PrimaryWorkitemKey both come from Workitem.ID.
				// Grouping by WorkitemKey and joining Dim.PrimaryWorkitem on PrimaryWorkitemKey
				// therefore refer to the same workitem, and the group key is written out as
				// PrimaryWorkitemKey. A closed workitem stops counting days after its
				// last-modified date, as in EpicDaysIn.
				string sql = @"insert into {0} 
								select {1} as DateKey
								, WorkitemKey as PrimaryWorkitemKey
								, t1.WorkitemStatusKey
								, DaysInStatus=t2.DaysInStatus
								, FirstDateInStatus = t2.FirstDateInStatus
								, LastDateInStatus = t2.LastDateInStatus
								from Dim.WorkitemStatus t1
								inner join (
									select WorkitemKey 
									, WorkitemStatusKey 
									, SUM(case when P.PrimaryWorkitemAssetState='Closed' and F.DateKey > P.PrimaryWorkitemLastModifiedDateKey then 0 else 1 end) as DaysInStatus
									, MIN(D.Date) as FirstDateInStatus
									, MAX(case when P.PrimaryWorkitemAssetState='Closed' and F.DateKey >= P.PrimaryWorkitemLastModifiedDateKey then P.PrimaryWorkitemLastModifiedDateUTC else D.Date end) as LastDateInStatus
									from Fact.PrimaryWorkitem F 
									inner join Dim.PrimaryWorkitem P on F.PrimaryWorkitemKey=P.PrimaryWorkitemKey
									join Dim.Date D on F.DateKey=D.DateKey
									group by WorkitemKey, WorkitemStatusKey
								)t2 on t1.WorkitemStatusKey=t2.WorkitemStatusKey";
				// The values formatted into the statement are the int _dateKey and this loader's
				// own output table name.
				sql = string.Format(sql, OutputTableName, _dateKey);

				var recordCount = LoadToConnection.Execute(sql);
				RecordCount += recordCount;
				Log.InfoFormat("\tLoaded {0} records", recordCount);
			}

			/// <summary>
			/// One row per workitem and status in each snapshot.
			/// </summary>
			private static TableSchema GetSchema() {
				return new TableSchema {
					new PKColumn("DateKey", SqlDbType.Int),
					new PKColumn("PrimaryWorkitemKey", SqlDbType.Int),
					new PKColumn("WorkitemStatusKey", SqlDbType.Int),
					new Column("DaysInStatus", SqlDbType.Int),
					new NullableColumn("FirstDateInStatus", SqlDbType.DateTime),
					new NullableColumn("LastDateInStatus", SqlDbType.DateTime)
				};
			}
		}

		/// <summary>
		/// Every workitem in the latest snapshot is crossed with every status above -2, so statuses
		/// never visited appear with 0 days.
		/// </summary>
		public class PrimaryWorkitemDaysInView : FactView {
			public PrimaryWorkitemDaysInView()
				: base("Fact.PrimaryWorkitemDaysInView", "Used to calculate cycle time or to determine how many days a workitem spent in a status") {
			}

			/// <summary>
			/// Only workitems present on the latest DateKey of Fact.PrimaryWorkitem appear, with
			/// their project, theme and epic taken from that day. For example, 100 workitems and 8
			/// statuses above -2 give 800 rows. A pair with no Fact.PrimaryWorkitemDaysIn row shows
			/// 0 days and null dates.
			/// </summary>
			public override string CreateSql {
				get {
					return @"Create View " + Name + @" as 
							with WorkitemDetails as (
								select WorkitemKey
								, ProjectKey
								, ThemeKey
								, EpicKey
								, WorkitemStatusKey as StatusKey
								from Dim.WorkitemStatus S 
								cross join (
									select WorkitemKey, ProjectKey, ThemeKey, EpicKey
									from Fact.PrimaryWorkitem
									where DateKey = (select MAX(DateKey) from Fact.PrimaryWorkitem)
								) W
								where WorkitemStatusKey > -2
							)
							select WorkitemKey
								, ProjectKey
								, ThemeKey
								, EpicKey
								, StatusKey
								, DaysInStatus=ISNULL(DaysInStatus, 0)
								, FirstDateInStatus
								, LastDateInStatus
							from WorkitemDetails t1
							left join (
								select PrimaryWorkitemKey, WorkitemStatusKey, DaysInStatus, FirstDateInStatus, LastDateInStatus from Fact.PrimaryWorkitemDaysIn
							)t2 on t2.PrimaryWorkitemKey=t1.WorkitemKey and t2.WorkitemStatusKey=t1.StatusKey";
				}
			}
		}

		// Slight detour here to look at all of the tables that extract from the Workitem records of ElviRa.
		// This takes the Workitems extracted by the PrimaryWorkitem Loader Specification, the Task Loader Specification,
		// and the Test Task Loader Specification and combines them into one loader with one Fact, Workitem.
		public class WorkitemCombinationSpecification {
			/// <summary>
			/// Combined slices and measures are built lazily on first use and cached, so later
			/// changes to the source specs are not seen.
			/// </summary>
			private IList<SliceSpecification> _slices;
			/// <summary>
			/// Cached like _slices, and built from the sources' measures on first read.
			/// </summary>
			private IList<MeasureSpecification> _measures;
			/// <summary>
			/// Holds the sources in the order they were added, which is also the order in which the
			/// Workitem loader inserts them.
			/// </summary>
			private IList<SourceSpecification> _sources = new List<SourceSpecification>();

			/// <summary>
			/// Task and test rows join their primary workitem on DateKey plus PrimaryWorkitemKey.
			/// The join is inner, so a task or test whose parent has no row that day is not loaded.
			/// </summary>
			public WorkitemCombinationSpecification(Fact.PrimaryWorkitem primaryWorkitem, Fact.Task task, Fact.Test test) {
				// Gives the table name Fact.Workitem, which PrimaryWorkitemView and TestView read
				// from.
				FactName = "Workitem";
				AddSource(primaryWorkitem);
				// On pairs these names by position with PrimaryWorkitem's primary key columns, so
				// that key must list the date column before the workitem column. Each task or test
				// row then matches its parent's row for the same day.
				AddSource(task).Join(primaryWorkitem).On("DateKey", "PrimaryWorkitemKey");
				AddSource(test).Join(primaryWorkitem).On("DateKey", "PrimaryWorkitemKey");
			}

			/// <summary>
			/// Returns the new source so that Join and On can be chained onto it.
			/// </summary>
			private SourceSpecification AddSource(FactSpecification fact) {
				SourceSpecification source = new SourceSpecification(this, fact);
				_sources.Add(source);
				return source;
			}

			public string FactName { get; set; }
			public string TableName { get { return "Fact." + FactName; } }

			public IEnumerable<SourceSpecification> Sources {
				get { return _sources; }
			}

			public IEnumerable<SliceSpecification> Slices {
				get {
					return _slices ?? (_slices = GetCombinedSlices());
				}
			}

			private IList<SliceSpecification> GetCombinedSlices()
			{
				// Where several facts define a column of the same name, only one of them is kept,
				// so such columns must have the same type in all of them.
				return Sources.SelectMany(source => source.Main.Slices).DistinctOn(a => a.ColumnName).ToList();
			}

			public IEnumerable<MeasureSpecification> Measures {
				get {
					return _measures ?? (_measures = GetCombinedMeasures());
				}
			}

			private IList<MeasureSpecification> GetCombinedMeasures()
			{
				return Sources.SelectMany(source => source.Main.Measures).DistinctOn(a => a.ColumnName).ToList();
			}

			/// <summary>
			/// Each source contributes its main fact's foreign keys. Keys over the same column list
			/// are kept once, and each is rebuilt with Fact.Workitem as the referencing table, so a
			/// ProjectKey key found in more than one fact yields a single foreign key.
			/// </summary>
			public IEnumerable<ForeignKeySpecification> ForeignKeys {
				get {
					return _sources.SelectMany(source => source.ForeignKeys)
						.DistinctOn((fk) => fk.ColumnNames.Join(","))
						.Select((fk) => new ForeignKeySpecification(TableName, fk.ColumnNames, fk.ReferenceTableFullName, fk.ReferenceColumnNames));
				}
			}

		}

		/// <summary>
		/// One insert source for the combined Workitem fact: a main fact plus facts joined onto it.
		/// </summary>
		public class SourceSpecification {
			/// <summary>
			/// The owning combination, read for the combined column lists and the target table
			/// name.
			/// </summary>
			private readonly WorkitemCombinationSpecification _combo;
			/// <summary>
			/// Joined facts in the order Join was called; On always edits the last one.
			/// </summary>
			private IList<JoinedFact> _joins = new List<JoinedFact>();
			/// <summary>
			/// The hint set through QueryHint; when empty, no OPTION clause is added.
			/// </summary>
			private string _option;

			public SourceSpecification(WorkitemCombinationSpecification combo, FactSpecification main) {
				_combo = combo;
				Main = main;
			}


			public FactSpecification Main { get; private set; }

			/// <summary>
			/// Main comes first, so a slice defined by both Main and a joined fact is read from
			/// Main. In the Task source, PrimaryWorkitemKey is the task's own parent key, while
			/// ThemeKey and EpicKey, which Task lacks, come from the joined PrimaryWorkitem row.
			/// </summary>
			private IEnumerable<FactSpecification> Facts {
				get {
					yield return Main;
					foreach(JoinedFact fact in _joins) {
						yield return fact.Fact;
					}
				}
			}

			private class JoinedFact {
				public FactSpecification Fact;
				/// <summary>
				/// Built with Select, so the pairs are created lazily each time GetInsertStatement
				/// walks them.
				/// </summary>
				public IEnumerable<JoinOn> On;

				public class JoinOn {
					public string MainColumn;
					public string JoinColumn;
				}
			}

			/// <summary>
			/// The join defaults to matching the joined fact's primary key columns by name; On then
			/// replaces the main-side column names.
			/// </summary>
			public SourceSpecification Join(FactSpecification joinedTo) {
				// The joined fact's key columns are read from its schema now; the JoinOn pairs
				// themselves are only built when the insert statement enumerates them.
				IEnumerable<JoinedFact.JoinOn> primaryKey = joinedTo.GetSchema().PrimaryKey.Select((column) => new JoinedFact.JoinOn {
					MainColumn = column.Name,
					JoinColumn = column.Name
				});

				_joins.Add(new JoinedFact {
					Fact = joinedTo,
					On = primaryKey
				});
				return this;
			}

			/// <summary>
			/// Columns pair with the joined fact's primary key columns by position, so their count
			/// and order must match. Too few columns raises an error when the join is enumerated.
			/// </summary>
			public SourceSpecification On(params string[] columns) {
				// On applies to the most recent Join, so it must follow one; with no joins the
				// index is -1 and the list access throws. Extra column names beyond the key length
				// are ignored.
				JoinedFact lastFact = _joins[_joins.Count - 1];
				IEnumerable<JoinedFact.JoinOn> joins = lastFact.Fact.GetSchema().PrimaryKey.Select((column, i) => new JoinedFact.JoinOn {
					MainColumn = columns[i],
					JoinColumn = column.Name
				});
				lastFact.On = joins;
				return this;
			}

			/// <summary>
			/// Produces insert Fact.Workitem WITH(TABLOCK) (columns) select expressions from
			/// &lt;Main table&gt; &lt;Main alias&gt;, followed by its joins and no WHERE clause;
			/// the Workitem loader appends the date filter and the option. For the Task source each
			/// join condition has the form PrimaryWorkitem.&lt;key column&gt;=Task.&lt;named
			/// column&gt;.
			/// </summary>
			public string GetInsertStatement() {
				StringBuilder insertColumns = new StringBuilder();
				StringBuilder selectColumns = new StringBuilder();

				// A slice missing from every fact is written as -2 and a missing measure as null;
				// measures are taken only from Main, never from joined facts.
				BuildSliceExpressions(_combo.Slices.Select((s) => s.ColumnName), "-2", insertColumns, selectColumns);
				BuildMeasureExpressions(_combo.Measures.Select((m) => m.ColumnName), "null", insertColumns, selectColumns);
				StringBuilder insert = new StringBuilder();
				// TABLOCK takes a table lock on the whole target table for each insert.
				insert.AppendFormat("insert {0} WITH(TABLOCK) ({1}) \nselect {2}", _combo.TableName, insertColumns, selectColumns);
				string mainAlias = AliasOf(Main);
				insert.AppendFormat("\nfrom {0} {1}", Main.TableName, mainAlias);

				foreach(JoinedFact join in _joins) {
					FactSpecification joinFact = join.Fact;
					string joinAlias = AliasOf(joinFact);
					insert.AppendFormat("\njoin {0} {1} on ", joinFact.TableName, joinAlias);
					insert.AppendJoin(
						join.On.Select((joinOn) => ColumnsEqual(joinAlias, joinOn.JoinColumn, mainAlias, joinOn.MainColumn)),
						" and "
					);
				}
				return insert.ToString();
			}

			/// <summary>
			/// For example, ("PrimaryWorkitem", "WorkitemKey", "Task", "PrimaryWorkitemKey") gives
			/// PrimaryWorkitem.WorkitemKey=Task.PrimaryWorkitemKey.
			/// </summary>
			private string ColumnsEqual(string joinAlias, string foreignColumn, string mainAlias, string primaryColumn) {
				return string.Format("{0}.{1}={2}.{3}", joinAlias, foreignColumn, mainAlias, primaryColumn);
			}

			/// <summary>
			/// A comma is added only when the builder already holds text, so the measure columns
			/// appended afterwards continue the same list. The first fact in Facts that has the
			/// slice supplies it as Alias.Column; if none has it, the default expression is
			/// written.
			/// </summary>
			private void BuildSliceExpressions(IEnumerable<string> columns, string defaultSelectExpression, StringBuilder insertFields, StringBuilder selectFields) {
				foreach(var column in columns) {
					if(insertFields.Length > 0) {
						insertFields.Append(",\n");
					}

					if(selectFields.Length > 0) {
						selectFields.Append(",\n");
					}

					insertFields.Append(column);
					FactSpecification hasSlice = Facts.FirstOrDefault((fact) => fact.ContainsSlice(column));
					if(hasSlice != null) {
						selectFields.AppendFormat("{0}.{1}", AliasOf(hasSlice), column);
					} else {
						selectFields.Append(defaultSelectExpression);
					}
				}
			}

			/// <summary>
			/// Only Main is asked, so a Task row gets null for Estimate and CodeComplexityRank even
			/// though its parent PrimaryWorkitem is joined.
			/// </summary>
			private void BuildMeasureExpressions(IEnumerable<string> columns, string defaultSelectExpression, StringBuilder insertFields, StringBuilder selectFields) {
				foreach(var column in columns) {
					if(insertFields.Length > 0) {
						insertFields.Append(",\n");
					}

					if(selectFields.Length > 0) {
						selectFields.Append(",\n");
					}

					insertFields.Append(column);
					if(Main.ContainsMeasure(column)) {
						selectFields.AppendFormat("{0}.{1}", AliasOf(Main), column);
					} else {
						selectFields.Append(defaultSelectExpression);
					}
				}
			}

			/// <summary>
			/// Aliases are the fact names, so LoadData can filter on PrimaryWorkitem.DateKey in
			/// every source because each one either is or joins PrimaryWorkitem.
			/// </summary>
			private string AliasOf(FactSpecification fact) {
				return fact.FactName;
			}

			/// <summary>
			/// Only the main fact's keys; WorkitemCombinationSpecification removes duplicates
			/// across sources.
			/// </summary>
			public IEnumerable<ForeignKeySpecification> ForeignKeys {
				get { return Main.ForeignKeys; }
			}

			/// <summary>
			/// Stores the hint for Option; for example, QueryHint("RECOMPILE") makes Option return
			/// a new line followed by OPTION(RECOMPILE).
			/// </summary>
			public void QueryHint(string hint) {
				Option = hint;
			}

			/// <summary>
			/// Empty when no hint was set, so appending it changes nothing.
			/// </summary>
			public string Option {
				get {
					if(!string.IsNullOrEmpty(_option)) {
						return string.Format("\nOPTION({0})", _option);
					}
					return string.Empty;
				}
				private set { _option = value; }
			}
		}

		/// <summary>
		/// Loads the combined Workitem fact from PrimaryWorkitem, Task and Test, one source and one
		/// date at a time.
		/// </summary>
		public class Workitem : TableLoaderBase {
			/// <summary>
			/// The load mode: only Incremental reads the existing maximum DateKey, and only Full
			/// deletes every row.
			/// </summary>
			private readonly Options _options;
			TableSchema _schema;
			/// <summary>
			/// Built once from the three fact specifications; its columns define both the table
			/// schema and the insert statements.
			/// </summary>
			private WorkitemCombinationSpecification _spec;
			private readonly PurgeSetting _purgeSetting;
			/// <summary>
			/// Cached on first read, so RecordsToDelete and LoadData use the same starting date
			/// even if rows are deleted between the two reads.
			/// </summary>
			private DateKey? _lastLoaded;

			public Workitem(DatamartConnection loadToConnection, Options options, Fact.PrimaryWorkitem primaryWorkitem, Fact.Task task, Fact.Test test, PurgeSetting purgeSetting)
				: base(loadToConnection, "Workitem Trends") {
				_options = options;
				_spec = new WorkitemCombinationSpecification(primaryWorkitem, task, test);
				_purgeSetting = purgeSetting;
			}

			public override TableSchema DesiredSchema { get { return _schema ?? (_schema = GetSchema()); } }

			/// <summary>
			/// Slices first, then measures, matching the column order of the insert statements.
			/// </summary>
			private TableSchema GetSchema() {
				TableSchema tableSchema = new TableSchema();

				foreach(var slice in _spec.Slices) {
					tableSchema.Add(slice.GetColumn());
				}

				foreach(var measure in _spec.Measures) {
					tableSchema.Add(measure.GetColumn());
				}

				return tableSchema;
			}

			/// <summary>
			/// Dates come from Fact.PrimaryWorkitem, not from the output table. With lastLoaded
			/// 20210310 and dates 20210309 to 20210312 present, this yields 20210310, 20210311 and
			/// 20210312. The reader stays open until enumeration finishes, which the ToList in
			/// LoadData completes before any insert.
			/// </summary>
			private IEnumerable<object> PartitionKeys(DateKey lastLoaded) {
				string partitionSql = string.Format("select distinct DateKey from Fact.PrimaryWorkitem where DateKey>={0}", (int)lastLoaded);
				using(IDataReader reader = LoadToConnection.Query(partitionSql)) {
					while(reader.Read()) {
						yield return reader[0];
					}
				}
			}

			/// <summary>
			/// Sources run in turn, each over every date, so three sources and three dates mean
			/// nine INSERT statements, logged as one total per source.
			/// </summary>
			protected override void LoadData() {
				// Dates are read once before any insert, so all three sources load the same set of
				// days.
				var partitionKeys = PartitionKeys(LastLoaded).ToList();
				foreach(SourceSpecification source in _spec.Sources) {
					int overallRecordCount = 0;
					foreach(var partitionKey in partitionKeys) {
						// The ? takes the date and filters on the PrimaryWorkitem alias, which all
						// three sources contain; any query hint goes after the WHERE.
						ParameterizedSql insertSql = new ParameterizedSql(
							(source.GetInsertStatement() + "\nwhere PrimaryWorkitem.DateKey=?" + source.Option),
							(int)partitionKey
						);
						Log.Debug(insertSql);
						var recordCount = LoadToConnection.Execute(insertSql);
						overallRecordCount += recordCount;
					}
					RecordCount += overallRecordCount;
					Log.InfoFormat("\t{0} {1} records", overallRecordCount, source.Main.FactName);
				}
			}

			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() {
				return _spec.ForeignKeys;
			}

			protected override bool SupportsIncrementalSchemaChanges { get { return true; } }

			/// <summary>
			/// With no rows loaded yet, or outside incremental mode, loading starts from the fixed
			/// DateKey 20021001, so a full load takes every date.
			/// </summary>
			private DateKey LastLoaded { get { return _lastLoaded ?? (_lastLoaded = MaxDateKey ?? 20021001).Value; } }

			/// <summary>
			/// Outside incremental mode, or when the table is empty, this is null and LastLoaded
			/// falls back to its fixed start.
			/// </summary>
			private DateKey? MaxDateKey {
				get {
					if(_options.Mode == Options.Modes.Incremental) {
						// The nullable type lets an empty table produce null instead of a number.
						int? max = OutputTable.AllRecords.GetMax<int?>("DateKey");
						if(max != null) {
							return (DateKey?)(max);
						}
					}
					return null;
				}
			}

			protected override IDeletableRecords RecordsToDelete {
				get {
					if(_options.Mode != Options.Modes.Full) {
						// The last loaded day is deleted and reloaded, since the load filter is >=
						// on the same key; every mode except Full uses this.
						return OutputTable.Where("DateKey >= ?", (int)LastLoaded);
					}
					
					// A full load clears the whole table.
					return OutputTable.AllRecords;
				}
			}
		}

		#endregion

		#region Epics

		/// <summary>
		/// Days-in-status view for epics; every status above -2 is shown for each epic in the
		/// latest snapshot, at 0 days when never visited.
		/// </summary>
		public class EpicDaysInView : FactView {
			public EpicDaysInView()
				: base("Fact.EpicDaysInView", "Used to calculate cycle time or to determine how many days an epic spent in a status") {
			}

			/// <summary>
			/// t1.EpicKey is qualified because both sides of the join have an EpicKey column,
			/// whereas the workitem view's names differ. As in that view, only epics present in
			/// Fact.Epic on its latest DateKey appear, with the project taken from that day.
			/// </summary>
			public override string CreateSql {
				get {
					return @"Create View " + Name + @" as 
							with EpicDetails as (
								select EpicKey
								, ProjectKey
								, EpicStatusKey as StatusKey
								from Dim.EpicStatus S 
								cross join (
									select EpicKey, ProjectKey
									from Fact.Epic
									where DateKey = (select MAX(DateKey) from Fact.Epic)
								) W
								where EpicStatusKey > -2
							)
							select t1.EpicKey
								, ProjectKey
								, StatusKey
								, DaysInStatus=ISNULL(DaysInStatus, 0)
								, FirstDateInStatus
								, LastDateInStatus
							from EpicDetails t1
							left join (
								select EpicKey, EpicStatusKey, DaysInStatus, FirstDateInStatus, LastDateInStatus from Fact.EpicDaysIn
							)t2 on t2.EpicKey=t1.EpicKey and t2.EpicStatusKey=t1.StatusKey";
				}
			}
		}

		#endregion
	}
}
