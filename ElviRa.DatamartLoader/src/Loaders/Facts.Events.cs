/*
 * Loads event-style facts from the enterprise database as seen at a Moment, and declares the Issue
 * and Request daily fact specifications. BuildRun, TestRun and Effort read, for each row, the
 * version whose AuditBegin/AuditEnd window contains the moment's id. In incremental mode they read
 * only rows changed after the highest Audit already loaded, and RecordsToDelete names loaded rows
 * whose assets appear later in dbo.AssetAudit so they can be reloaded. A full load deletes every
 * row and may limit extraction to the purge retention. Issue and Request supply the Fact tables
 * that ProjectSummary's EstimateByFactType counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Utility;

using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Loaders {
	public static partial class Fact {

		/// <summary>
		/// Build run events, loaded incrementally by audit id and as seen at the given moment.
		/// </summary>
		public class BuildRun : ExtractTransformLoader {
			/// <summary>
			/// Decides between a full reload and an incremental load by audit.
			/// </summary>
			private Options _options;
			/// <summary>
			/// Supplies the audit id that every version check compares against.
			/// </summary>
			private Moment _moment;
			private readonly PurgeSetting _purgeSetting;
			private readonly Timezone _timezone;

			/// <summary>
			/// Filled on the first read of LastLoadedAudit and not recomputed afterwards.
			/// </summary>
			private int? _lastLoadedAudit;

			public BuildRun(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Moment moment, PurgeSetting purgeSetting, Timezone timezone)
				: base(extractFromConnection, loadToConnection, "Build Runs") {
				_options = options;
				_purgeSetting = purgeSetting;
				_moment = moment;
				_timezone = timezone;
			}

			/// <summary>
			/// A new schema object is built on every read, unlike the cached schemas of the table
			/// loaders. Audit holds the AuditBegin value that MaxAudit later reads.
			/// </summary>
			public override TableSchema DesiredSchema {
				get {
					return (new TableSchema {
						new PKColumn("BuildRunKey", SqlDbType.Int),
						new Column("Name", SqlDbType.NVarChar, 4000),
						new NullableColumn("Reference", SqlDbType.NVarChar, 4000),
						new NullableColumn("Elapsed", SqlDbType.Real),
						new Column("Date", SqlDbType.DateTime),
						new Column("Audit", SqlDbType.Int),
						new Column("DateKey", SqlDbType.Int),
						new Column("BuildProjectKey", SqlDbType.Int),
						new Column("BuildStatusKey", SqlDbType.Int),
						new Column("BuildSourceKey", SqlDbType.Int)
					});
				}
			}

			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() {
				return new[] {
					ForeignKeyOn("DateKey"),
					ForeignKeyOn("BuildProjectKey"),
					ForeignKeyOn("BuildStatusKey"),
					ForeignKeyOn("BuildSourceKey")
				};
			}

			protected override bool SupportsIncrementalSchemaChanges { get { return true; } }

			/// <summary>
			/// A version is current at the moment when AuditBegin is at most the moment and
			/// AuditEnd is null or later. At moment 500, a version running from 480 to 520 is read
			/// and one that ended at 490 is not. Both the BuildRun row and its BaseAsset row must
			/// be current.
			/// </summary>
			protected override ParameterizedSql ExtractionSql {
				// A run is picked when either its BuildRun row or its BaseAsset row began after
				// the last loaded audit. With a last audit of 400, a run created at 300 whose
				// BaseAsset row changed at 450, for example through a new name, is extracted
				// again.
				get {
					// {0} is the last loaded audit and {1} the moment id; rows must exist at the
					// moment in both BuildRun and BaseAsset. AssetState < 192 is the filter on
					// asset state used by every extract here. DateKey is yyyymmdd; for example, 15
					// March 2021 gives 20210315.
					var baseSql = string.Format(@"
					select 
						BuildRunKey=BuildRun.ID,
						Audit=BuildRun.AuditBegin,
						DateKey = Year(Date)*10000 + Month(Date)*100 + Day(Date),
						BuildRun.Date,
						BuildProjectOid = BuildRun.BuildProjectID,
						BuildStatusOid = BuildRun.StatusID,
						BuildSourceOid = BuildRun.SourceID,
						Elapsed = BuildRun.Elapsed,
						Name = Name.Value,
						Reference = Reference.Value
					from 
						BuildRun BuildRun
						join BaseAsset BaseAsset on BaseAsset.ID=BuildRun.ID and BaseAsset.AuditBegin<={1} and (BaseAsset.[AuditEnd] is null or {1}<BaseAsset.[AuditEnd])
						left join String Name on Name.ID=BaseAsset.Name
						left join String Reference on Reference.ID=BuildRun.Reference

					where 
						BaseAsset.AssetState<192 
                        and BuildRun.AuditBegin<={1} and (BuildRun.[AuditEnd] is null or {1}<BuildRun.[AuditEnd])
						and (BuildRun.AuditBegin>{0} or BaseAsset.AuditBegin>{0})",
						LastLoadedAudit, _moment.Id);
					// Retention limits only full loads; incremental loads already start after the
					// last audit.
					if(_options.Mode == Options.Modes.Full)
					{
						var retention = _purgeSetting.RetentionDays;
						// With no retention days set, a full load extracts every run that is
						// current at the moment.
						if (retention != null)
						{
							return baseSql.AndAuditWithinRetention("BuildRun.AuditBegin", _timezone.Offset, _moment,
								retention.Value);
						}
					}
					return new ParameterizedSql(baseSql);
				}
			}

			/// <summary>
			/// 0 when the load is not incremental or nothing is loaded yet, so the AuditBegin test
			/// passes for any positive audit id.
			/// </summary>
			private int LastLoadedAudit { get { return _lastLoadedAudit ?? (_lastLoadedAudit = MaxAudit ?? 0).Value; } }
			private int? MaxAudit {
				get {
					if(_options.Mode == Options.Modes.Incremental) {
						return OutputTable.AllRecords.GetMax<int?>("Audit");
					}
					return null;
				}
			}

			protected override IDeletableRecords RecordsToDelete {
				get {
					if(_options.Mode == Options.Modes.Full) {
						return OutputTable.AllRecords;
					}

					// An incremental load deletes the rows whose assets changed after the last
					// loaded audit, so they are reloaded instead of duplicated.
					var maxAudit = MaxAudit;
					// With no rows loaded yet, there is nothing stale to delete.
					if(maxAudit == null) {
						return new NoRecords();
					}
					// Example: with a max audit of 400, if dbo.AssetAudit lists BuildRun IDs 7 and
					// 9 with audits above 400, rows 7 and 9 are deleted, and the extraction's
					// after-400 test can bring them back in their current form.
					ParameterizedSql sql = new ParameterizedSql(
						"select ID from dbo.AssetAudit where AuditID>? and AssetType=?",
						maxAudit.Value, "BuildRun"
					);

					using (var reader = ExtractFromConnection.Query(sql))
					{
						// The IDs are copied with ToList inside the using block, before the reader
						// is disposed.
						var ids = reader.ColumnEnumerator<int>();
						return OutputTable.WhereFieldIn("BuildRunKey", ids.ToList());
					}
				}
			}

			public override long Purge(int retentionDays, bool isDryRun)
			{
				return PurgeByAudit(retentionDays, isDryRun);
			}
		}

		/// <summary>
		/// Member capacity as of the moment, reloaded in full on every run with no incremental
		/// filter.
		/// </summary>
		public class Capacity : ExtractTransformLoader {
			/// <summary>
			/// The audit id of the moment; only rows whose version window covers it are read.
			/// </summary>
			private readonly Moment _moment;

			public Capacity(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment)
				: base(extractFromConnection, loadToConnection, "Member Capacity") {
				_moment = moment;
			}

			public override TableSchema DesiredSchema {
				get {
					return new TableSchema {
						new PKColumn("CapacityKey", SqlDbType.Int),
						new Column("ProjectKey", SqlDbType.Int) { Description = "Project Filter" },
						new Column("IterationKey", SqlDbType.Int) { Description = "Iteration Filter" },
						new Column("TeamKey", SqlDbType.Int),
						new Column("MemberKey", SqlDbType.Int),
						new Column("Value", SqlDbType.Real) { Description = "Capacity" }
					};
				}
			}

			protected override bool SupportsIncrementalSchemaChanges { get { return true; } }

			protected override ParameterizedSql ExtractionSql {
				get {
					// There is no last-audit filter, so each run reads every capacity row that is
					// current at the moment.
					return string.Format(@"select 
								ID CapacityOid,
								ScopeID ProjectOid,
								TimeboxID IterationOid,
								TeamID TeamOid,
								MemberID MemberOid,
								Value
							from Capacity
							where AssetState < 192 and Capacity.AuditBegin<={0} and (Capacity.[AuditEnd] is null or {0}<Capacity.[AuditEnd])", _moment.Id);
				}
			}

			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() {
				return new[] {
					ForeignKeyOn("ProjectKey"), 
					ForeignKeyOn("IterationKey"), 
					ForeignKeyOn("TeamKey"), 
					ForeignKeyOn("MemberKey")
				};
			}
		}

		/// <summary>
		/// Daily issue trend fact keyed by date and issue.
		/// </summary>
		public class Issue : FactSpecification {
			public Issue(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				FactName = "Issue";
				Description = "Issue Trends";
				SourceTables = new[] { "Issue", "BaseAsset" };
				AddDateSlice();
				// ProjectSummary's EstimateByFactType("Issue") counts IssueKey, groups by
				// ProjectKey, and tests AssetStateKey for Active and Closed.
				Slice("IssueKey").From("Issue.ID")
					.References<Dim.Issue>()
					.IsInPrimaryKey();
				Slice("ProjectKey").From("Issue.ScopeID").References<Dim.Project>().Description("Project Filter");

				Slice("TeamKey").From("Issue.TeamID").References<Dim.Team>();
				Slice("OwnerKey").From("Issue.OwnerID").References<Dim.Member>();
				Slice("ResolutionKey").From("Issue.ResolutionReasonID").References<Dim.IssueResolution>();
				Slice("SourceKey").FromCustom("Issue.Source").References<Dim.WorkitemSource>();
				Slice("PriorityKey").From("Issue.PriorityID").References<Dim.IssuePriority>();
				Slice("CategoryKey").From("Issue.CategoryID").References<Dim.IssueCategory>();
				AddAssetStateSlice("AssetStateKey", "BaseAsset.AssetState");

				AddCustomSlicesAndMeasures(customConfiguration);
			}
		}

		/// <summary>
		/// Daily request trend fact keyed by date and request.
		/// </summary>
		public class Request : FactSpecification {
			public Request(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				FactName = "Request";
				Description = "Request Trends";
				SourceTables = new[] { "Request", "BaseAsset" };
				AddDateSlice();
				// RequestKey is the column that EstimateByFactType("Request") counts, alongside
				// ProjectKey and AssetStateKey.
				Slice("RequestKey").From("Request.ID")
					.References<Dim.Request>()
					.IsInPrimaryKey();
				Slice("ProjectKey").From("Request.ScopeID").References<Dim.Project>().Description("Project Filter");
				Slice("OwnerKey").From("Request.OwnerID").References<Dim.Member>();	
				Slice("ResolutionKey").From("Request.ResolutionReasonID").References<Dim.RequestResolution>();
				Slice("SourceKey").FromCustom("Request.Source").References<Dim.WorkitemSource>();
				Slice("PriorityKey").From("Request.PriorityID").References<Dim.RequestPriority>();
				// Unlike Issue, Request has a StatusKey slice and no TeamKey slice.
				Slice("StatusKey").From("Request.StatusID").References<Dim.RequestStatus>();
				Slice("CategoryKey").From("Request.CategoryID").References<Dim.RequestCategory>();
				AddAssetStateSlice("AssetStateKey", "BaseAsset.AssetState");

				AddCustomSlicesAndMeasures(customConfiguration);
			}
		}

		/// <summary>
		/// Test run events, loaded by audit like BuildRun.
		/// </summary>
		public class TestRun : ExtractTransformLoader {
			private readonly Options _options;
			private readonly Moment _moment;
			private readonly PurgeSetting _purgeSetting;
			private readonly Timezone _timezone;

			/// <summary>
			/// Filled on the first read of LastLoadedAudit.
			/// </summary>
			private int? _lastLoadedAudit;

			public TestRun(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Moment moment, PurgeSetting purgeSetting, Timezone timezone)
				: base(extractFromConnection, loadToConnection, "TestRun Trend") {
				_options = options;
				_moment = moment;
				_purgeSetting = purgeSetting;
				_timezone = timezone;
			}

			/// <summary>
			/// Passed, Failed and NotRun are stored as Real and may be null.
			/// </summary>
			public override TableSchema DesiredSchema {
				get {
					return new TableSchema {
						new PKColumn("TestRunKey", SqlDbType.Int),
						new Column("Audit", SqlDbType.Int){Explanation=""},
						new Column("DateKey", SqlDbType.Int),
						new Column("Date", SqlDbType.DateTime),
                        new Column("TestSuiteKey", SqlDbType.Int),
                        new NullableColumn("Elapsed", SqlDbType.Real),
						new NullableColumn("Passed", SqlDbType.Real){ Description = "Pass Count" },
						new NullableColumn("Failed", SqlDbType.Real){ Description = "Fail Count" },
						new NullableColumn("NotRun", SqlDbType.Real){ Description = "Not Run Count" }
					};
				}
			}

			/// <summary>
			/// The placeholders are as in BuildRun: {0} is the last loaded audit and {1} the moment
			/// id. A test run is picked when either its TestRun row or its BaseAsset row began
			/// after the last audit, and both rows must be current at the moment.
			/// </summary>
			protected override ParameterizedSql ExtractionSql {
				get {
					var baseSql = string.Format(@"
					select 
						TestRunKey=TestRun.ID,
						Audit=TestRun.AuditBegin,
						DateKey = Year(Date)*10000 + Month(Date)*100 + Day(Date),
						TestRun.Date,
						TestSuiteOid = TestRun.TestSuiteID,
						TestRun.Elapsed,
						TestRun.Passed,
						TestRun.Failed,
						TestRun.NotRun

					from 
						TestRun TestRun
					join
						BaseAsset BaseAsset on BaseAsset.ID=TestRun.ID and BaseAsset.AuditBegin<={1} and (BaseAsset.[AuditEnd] is null or {1}<BaseAsset.[AuditEnd])

					where 
						(TestRun.AuditBegin>{0} or BaseAsset.AuditBegin>{0}) 
                        and TestRun.AuditBegin<={1} and (TestRun.[AuditEnd] is null or {1}<TestRun.[AuditEnd])
						and BaseAsset.AssetState < 192", LastLoadedAudit, _moment.Id);
					if(_options.Mode == Options.Modes.Full) {
						var retention = _purgeSetting.RetentionDays;
						if (retention != null)
						{
							return baseSql.AndAuditWithinRetention("TestRun.AuditBegin", _timezone.Offset, _moment,
								retention.Value);
						}
					}
					return new ParameterizedSql(baseSql);
				}
			}

			/// <summary>
			/// Gives the same result as BuildRun's LastLoadedAudit, written out in full: 0 unless
			/// an incremental load finds a highest Audit.
			/// </summary>
			private int LastLoadedAudit {
				get {
					if(!_lastLoadedAudit.HasValue) {
						if(MaxAudit.HasValue) {
							_lastLoadedAudit = MaxAudit.Value;
						} else {
							_lastLoadedAudit = 0;
						}
					}
					return _lastLoadedAudit.Value;
				}
			}

			private int? MaxAudit {
				get {
					if(_options.Mode == Options.Modes.Incremental) {
						return OutputTable.AllRecords.GetMax<int?>("Audit");
					}
					return null;
				}
			}

			protected override IDeletableRecords RecordsToDelete {
				get {
					if(_options.Mode == Options.Modes.Full) {
						return OutputTable.AllRecords;
					}

					var maxAudit = MaxAudit;
					if(maxAudit == null) {
						return new NoRecords();
					}
					// AssetType TestRun selects this loader's audit entries; the IDs found are
					// matched against TestRunKey in the output.
					ParameterizedSql sql = new ParameterizedSql(
						"select ID from dbo.AssetAudit where AuditID>? and AssetType=?",
						maxAudit.Value, "TestRun"
					);

					// The reader is read into a list inside the using block.
					using (var reader = ExtractFromConnection.Query(sql))
					{
						var ids = reader.ColumnEnumerator<int>();
						return OutputTable.WhereFieldIn("TestRunKey", ids.ToList());
					}
				}
			}

			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() {
				return new[] {
					ForeignKeyOn("DateKey"),
                    ForeignKeyOn("TestSuiteKey"),
				};
			}

			public override long Purge(int retentionDays, bool isDryRun)
			{
				return PurgeByAudit(retentionDays, isDryRun);
			}
		}

		/// <summary>
		/// Effort entries, loaded by audit; for task and test effort the primary workitem, theme
		/// and epic come from the parent workitem.
		/// </summary>
		public class Effort : ExtractTransformLoader {
			private readonly LookupsConnection _lookupsConnection;
			private readonly Options _options;
			private readonly Moment _moment;
			private readonly PurgeSetting _purgeSetting;
			private readonly Timezone _timezone;
			private int? _lastLoadedAudit;

			public Effort(DatamartConnection loadToConnection, EnterpriseConnection extractFromConnection, LookupsConnection lookupsConnection, Options options, Moment moment, PurgeSetting purgeSetting, Timezone timezone)
				: base(extractFromConnection, loadToConnection, "Effort Trends") {
				_lookupsConnection = lookupsConnection;
				_options = options;
				_moment = moment;
				_timezone = timezone;
				_purgeSetting = purgeSetting;
			}

			/// <summary>
			/// SecondaryWorkitemKey, ThemeKey and EpicKey are declared non-nullable, while Effort
			/// itself may be null.
			/// </summary>
			public override TableSchema DesiredSchema {
				get {
					return new TableSchema {
						new PKColumn("EffortKey", SqlDbType.Int),
						new Column("Audit", SqlDbType.Int),
						new Column("DateKey", SqlDbType.Int),
						new Column("Date", SqlDbType.DateTime),
						new Column("CreateDateUTC", SqlDbType.DateTime){Description = "Create Date", Explanation = "The UTC Date and Time this Effort was entered into ElviRa."},
						new Column("MemberKey", SqlDbType.Int),
						new Column("WorkitemKey", SqlDbType.Int),
						new Column("ProjectKey", SqlDbType.Int) { Description = "Project Filter" },
						new Column("IterationKey", SqlDbType.Int) { Description = "Iteration Filter" },
						new Column("TeamKey", SqlDbType.Int),
						new Column("PrimaryWorkitemKey", SqlDbType.Int),
						new Column("SecondaryWorkitemKey", SqlDbType.Int),
						new Column("ThemeKey", SqlDbType.Int) { Description = "Feature Group Filter" },
						new Column("EpicKey", SqlDbType.Int) { Description = "Epic Filter" },
						new NullableColumn("Effort", SqlDbType.Real)
					};
				}
			}

			protected override bool SupportsIncrementalSchemaChanges { get { return true; } }

			/// <summary>
			/// For effort on a task or test, the left-joined parent supplies theme and epic. Effort
			/// on task T under story S gets PrimaryWorkitemOid S, SecondaryWorkitemOid T, ThemeOid
			/// S.ParentID and EpicOid S.SuperID; effort on S itself takes ParentID and SuperID from
			/// S. CreateDateUTC is the change time of the audit that began the effort row. Only
			/// Effort.AuditBegin is compared with the last audit, so a change to the workitem alone
			/// does not bring effort back.
			/// </summary>
			protected override ParameterizedSql ExtractionSql {
				get {
					// Here {0} is the moment id and {1} the last audit, the opposite order to
					// BuildRun and TestRun. Effort on a primary workitem gets a null
					// SecondaryWorkitemOid.
					var baseSql = string.Format(@"
					select 
						EffortKey=Effort.ID,
						Audit=Effort.AuditBegin,
						DateKey = Year(Date)*10000 + Month(Date)*100 + Day(Date),
						Effort.Date,
						MemberOid = Effort.MemberID,
						WorkitemOid = Effort.WorkitemID,
						PrimaryWorkitemOid = case when Workitem.AssetType in ('Task','Test') then Workitem.ParentID else Effort.WorkitemID end,
						SecondaryWorkitemOid = case when Workitem.AssetType in ('Task','Test') then Effort.WorkitemID else null end,
						ThemeOid = case when Workitem.AssetType in ('Task','Test') then PrimaryWorkitem.ParentID else Workitem.ParentID end,
						EpicOid = case when Workitem.AssetType in ('Task','Test') then PrimaryWorkitem.SuperID else Workitem.SuperID end,
						ProjectOid = Effort.ScopeID,
						IterationOid = Effort.TimeboxID,
						TeamOid = Effort.TeamID,
						Effort = Effort.Value,
                        CreateDateUTC = Audit.ChangeDateUTC

					from 
						Actual Effort
                    join Audit on Effort.AuditBegin = Audit.ID
					join
						Workitem Workitem on Workitem.ID=Effort.WorkitemID and Workitem.AuditBegin<={0} and (Workitem.[AuditEnd] is null or {0}<Workitem.[AuditEnd])

					left join
						Workitem PrimaryWorkitem on PrimaryWorkitem.ID=Workitem.ParentID and Workitem.AssetType in ('Task','Test') and PrimaryWorkitem.AuditBegin<={0} and (PrimaryWorkitem.[AuditEnd] is null or {0}<PrimaryWorkitem.[AuditEnd])

					where 
						Effort.AuditBegin>{1}
						and Effort.AuditBegin<={0} and (Effort.[AuditEnd] is null or {0}<Effort.[AuditEnd])",
							_moment.Id, LastLoadedAudit);
					// Same retention rule as BuildRun: only full loads are limited.
					if(_options.Mode == Options.Modes.Full) {
						var retention = _purgeSetting.RetentionDays;
						if(retention != null) {
							return baseSql.AndAuditWithinRetention("Effort.AuditBegin", _timezone.Offset, _moment, retention.Value);
						}
					}
					return new ParameterizedSql(baseSql);
				}
			}

			/// <summary>
			/// Same lazy caching as TestRun.
			/// </summary>
			private int LastLoadedAudit {
				get {
					if(!_lastLoadedAudit.HasValue) {
						if(MaxAudit.HasValue) {
							_lastLoadedAudit = MaxAudit.Value;
						} else {
							_lastLoadedAudit = 0;
						}
					}
					return _lastLoadedAudit.Value;
				}
			}

			private int? MaxAudit {
				get {
					if(_options.Mode == Options.Modes.Incremental) {
						return OutputTable.AllRecords.GetMax<int?>("Audit");
					}
					return null;
				}
			}

			protected override IDeletableRecords RecordsToDelete {
				get {
					if(_options.Mode == Options.Modes.Full) {
						return OutputTable.AllRecords;
					}

					var maxAudit = MaxAudit;
					if(maxAudit == null) {
						return new NoRecords();
					}

					// Effort rows come from the Actual table, so their audit entries are looked up
					// under AssetType Actual.
					ParameterizedSql sql = new ParameterizedSql(
						"select ID from dbo.AssetAudit where AuditID>? and AssetType=?",
						maxAudit.Value, "Actual"
					);

					using (var reader = ExtractFromConnection.Query(sql))
					{
						var ids = reader.ColumnEnumerator<int>();
						return OutputTable.WhereFieldIn("EffortKey", ids.ToList());
					}
				}
			}

			/// <summary>
			/// Every Key column except EffortKey and WorkitemKey gets a foreign key.
			/// </summary>
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() {
				return new[] {
					ForeignKeyOn("DateKey"), 
					ForeignKeyOn("MemberKey"), 
					ForeignKeyOn("ProjectKey"), 
					ForeignKeyOn("IterationKey"), 
					ForeignKeyOn("TeamKey"), 
					ForeignKeyOn("PrimaryWorkitemKey"),
					ForeignKeyOn("SecondaryWorkitemKey"), 
					ForeignKeyOn("ThemeKey"),
					ForeignKeyOn("EpicKey"),
				};
			}

			public override long Purge(int retentionDays, bool isDryRun)
			{
				return PurgeByAudit(retentionDays, isDryRun);
			}
		}
	}
}
