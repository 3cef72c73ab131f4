/*
 * Builds the queries and table shapes that copy many-to-many links between enterprise assets into
 * datamart bridge tables. Each nested loader declares three things: a DesiredSchema whose integer
 * columns together form the primary key, optional foreign keys, and an ExtractionSql query.
 * BridgeLoader subclasses take one snapshot at Moment, keeping a row only if its audit window
 * contains Moment.Id. HistoricalBridgeLoader subclasses lead with DateKey and use the FromDay
 * helpers to match each row against a per-row LastAuditID. Many loaders also drop assets whose
 * AssetState is 192 or higher, or that fail NotClosed, so both ends of a link must still be live.
 */
namespace ElviRa.Morpheus.Loaders {
	using System.Collections.Generic;
	using Sql;
	using System.Data;
	using Utility;
	using Specifications;

	/// <summary>
	/// Acts only as a container, so each loader is reached as Bridge.Name; the nested classes share
	/// no state and none calls another.
	/// </summary>
	public static class Bridge {

		/// <summary>
		/// Links OKRs to strategic themes as of Moment. A link row counts only when the link itself
		/// and both joined BaseAsset rows are current at Moment.Id, and both assets pass the
		/// AssetState test.
		/// </summary>
		public class OkrAlignedStrategicTheme : BridgeLoader, IHaveDesiredSchema {
			public OkrAlignedStrategicTheme(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			/// <summary>
			/// The two key columns together form the primary key, so each OKR and theme pair can
			/// appear once.
			/// </summary>
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("OkrKey", SqlDbType.Int), new PKColumn("StrategicThemeKey", SqlDbType.Int) }; } }
			/// <summary>
			/// string.Format writes Moment.Id into every {0}, giving the half-open test AuditBegin
			/// &lt;= id &lt; AuditEnd, where a null AuditEnd means still open. For example, a row
			/// with AuditBegin 100 and AuditEnd 150 matches id 149 but not id 150. The string
			/// result is returned as ParameterizedSql, so an implicit conversion from string must
			/// exist.
			/// </summary>
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"select OkrID, StrategicThemeID
							from OkrAlignedStrategicThemes Bridge
							join BaseAsset Okr on Okr.ID=Bridge.OkrID and Okr.AuditBegin<={0} and (Okr.[AuditEnd] is null or {0}<Okr.[AuditEnd])
							join BaseAsset StrategicTheme on StrategicTheme.ID=Bridge.StrategicThemeID and StrategicTheme.AuditBegin<={0} and (StrategicTheme.[AuditEnd] is null or {0}<StrategicTheme.[AuditEnd])
						where
							Bridge.AuditBegin<={0} and (Bridge.[AuditEnd] is null or {0}<Bridge.[AuditEnd])
							and
							Okr.AssetState < 192
							and
							StrategicTheme.AssetState < 192
						", Moment.Id);
			}}
		}

		/// <summary>
		/// Same shape as OkrAlignedStrategicTheme, but reads OkrAlignedWorkitems. The workitem end
		/// must be a live BaseAsset at Moment, just as the OKR end must.
		/// </summary>
		public class OkrAlignedWorkitem : BridgeLoader, IHaveDesiredSchema {
			public OkrAlignedWorkitem(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("OkrKey", SqlDbType.Int), new PKColumn("WorkitemKey", SqlDbType.Int) }; } }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"select OkrID, WorkitemID
							from OkrAlignedWorkitems Bridge
							join BaseAsset Okr on Okr.ID=Bridge.OkrID and Okr.AuditBegin<={0} and (Okr.[AuditEnd] is null or {0}<Okr.[AuditEnd])
							join BaseAsset Workitem on Workitem.ID=Bridge.WorkitemID and Workitem.AuditBegin<={0} and (Workitem.[AuditEnd] is null or {0}<Workitem.[AuditEnd])
						where
							Bridge.AuditBegin<={0} and (Bridge.[AuditEnd] is null or {0}<Bridge.[AuditEnd])
							and
							Okr.AssetState < 192
							and
							Workitem.AssetState < 192
						", Moment.Id);
			}}
		}

		/// <summary>
		/// Copies OKR-to-OKR links from OkrObjectiveLinkedFrom with only the link row's audit
		/// window applied. No BaseAsset join is made, so neither end is checked for AssetState.
		/// </summary>
		public class OkrObjectiveLinkedFrom : BridgeLoader, IHaveDesiredSchema {
			public OkrObjectiveLinkedFrom(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("LinkedFromKey", SqlDbType.Int), new PKColumn("LinkedToKey", SqlDbType.Int) }; } }
            /// <summary>
            /// Both key columns point at Dim.Okr.OkrKey, so each end of a link must be an OKR
            /// already in that dimension.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From("LinkedFromKey").To("Dim.Okr", "OkrKey"), ForeignKey.From("LinkedToKey").To("Dim.Okr", "OkrKey") }; }
			/// <summary>
			/// The column order is crossed: OkrObjectiveID2 becomes LinkedFromKey and
			/// OkrObjectiveID1 becomes LinkedToKey. Swapping these aliases would reverse the
			/// direction of every stored link.
			/// </summary>
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(
					@"SELECT OkrObjectiveID2 LinkedFromKey, OkrObjectiveID1 LinkedToKey
                            FROM OkrObjectiveLinkedFrom
                            where OkrObjectiveLinkedFrom.AuditBegin<={0} and (OkrObjectiveLinkedFrom.[AuditEnd] is null or {0} < OkrObjectiveLinkedFrom.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Records which issues block which epics, one row per DateKey, so the table keeps a
		/// day-by-day history rather than a single snapshot.
		/// </summary>
		public class EpicBlockedByIssue : HistoricalBridgeLoader, IHaveDesiredSchema  {
			public EpicBlockedByIssue(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting) : base(extractFromConnection, loadToConnection, options, timezone, moment, purgeSetting) { }
            /// <summary>
            /// DateKey joins the two asset keys in the primary key, so the same epic and issue pair
            /// may appear once per day.
            /// </summary>
            public override TableSchema DesiredSchema  { get { return new TableSchema { new PKColumn("DateKey", SqlDbType.Int), new PKColumn("EpicKey", SqlDbType.Int), new PKColumn("IssueKey", SqlDbType.Int) }; } }
			/// <summary>
			/// Besides single-column keys, two composite keys tie (DateKey, EpicKey) to Fact.Epic
			/// and (DateKey, IssueKey) to Fact.Issue. Each bridge row therefore needs fact rows for
			/// both assets on that same day.
			/// </summary>
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] {  ForeignKeyOn("DateKey"), ForeignKeyOn("EpicKey"), ForeignKeyOn("IssueKey"),ForeignKey.Columns("DateKey", "EpicKey").References("Fact.Epic"), ForeignKey.Columns("DateKey", "IssueKey").References("Fact.Issue") }; }
	
			/// <summary>
			/// Built with the fluent helpers. The select list names EpicID and IssueID without a
			/// table prefix, so they resolve to the EpicIssue alias created by JoinByAudit. The
			/// epic's BaseAsset row is aliased Workitem, and the two NotClosed filters use the
			/// aliases Workitem and Issue. The select text and later calls therefore depend on
			/// these alias strings and must change together.
			/// </summary>
			protected override ParameterizedSql ExtractionSql {
				get { return "select DateKey, EpicOid=EpicID, IssueOid=IssueID".FromDay(Timezone.Offset, Moment, _purgeSetting.ExtractionDayLimit)
						.JoinByAudit("IssueBlockedEpics", "EpicIssue")
						.JoinByIdAndAudit("BaseAsset", "Workitem", "EpicIssue.EpicID")
						.JoinByIdAndAudit("BaseAsset", "Issue", "EpicIssue.IssueID")
						.Where("Workitem".NotClosed()).And("Issue".NotClosed())
						.AndDateKeyAtLeast(LastLoaded);
				}
			}
		}

		/// <summary>
		/// Copies epic dependency links as of Moment, checking only the link row's audit window and
		/// not the epics' AssetState.
		/// </summary>
		public class EpicDependencies : BridgeLoader, IHaveDesiredSchema {
			public EpicDependencies(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("UpstreamEpicKey", SqlDbType.Int), new PKColumn("DownstreamEpicKey", SqlDbType.Int) }; } }
			/// <summary>
			/// Both ends must exist in Dim.Epic.EpicKey.
			/// </summary>
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From("UpstreamEpicKey").To("Dim.Epic","EpicKey"), ForeignKey.From("DownstreamEpicKey").To("Dim.Epic","EpicKey") }; }
			protected override ParameterizedSql ExtractionSql { get {
				// EpicID2 is loaded as the upstream epic and EpicID1 as the downstream one. The
				// same ID2 to upstream, ID1 to downstream order is used by both dependency loaders
				// further down.
				return string.Format(
					@"SELECT EpicID2 UpstreamEpicKey, EpicID1 DownstreamEpicKey
                            FROM EpicDependencies
                            where EpicDependencies.AuditBegin<={0} and (EpicDependencies.[AuditEnd] is null or {0} < EpicDependencies.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Links epics to strategic themes from StrategicThemeEpics. The filters repeat
		/// OkrAlignedStrategicTheme: the link and both assets must be current at Moment, and both
		/// assets must pass the AssetState test.
		/// </summary>
		public class EpicStrategicTheme : BridgeLoader, IHaveDesiredSchema {
			public EpicStrategicTheme(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("EpicKey", SqlDbType.Int), new PKColumn("StrategicThemeKey", SqlDbType.Int) }; } }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"select EpicID, StrategicThemeID
							from StrategicThemeEpics Bridge
							join BaseAsset Epic on Epic.ID=Bridge.EpicID and Epic.AuditBegin<={0} and (Epic.[AuditEnd] is null or {0}<Epic.[AuditEnd])
							join BaseAsset StrategicTheme on StrategicTheme.ID=Bridge.StrategicThemeID and StrategicTheme.AuditBegin<={0} and (StrategicTheme.[AuditEnd] is null or {0}<StrategicTheme.[AuditEnd])
						where
							Bridge.AuditBegin<={0} and (Bridge.[AuditEnd] is null or {0}<Bridge.[AuditEnd])
							and
							Epic.AssetState < 192
							and
							StrategicTheme.AssetState < 192
						", Moment.Id);
			}}
		}

		/// <summary>
		/// Records epic owners per DateKey. It reads the WorkitemOwners table and keeps only rows
		/// whose asset type is Epic.
		/// </summary>
		public class EpicOwner : HistoricalBridgeLoader, IHaveDesiredSchema {
			public EpicOwner(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting) : base(extractFromConnection, loadToConnection, options, timezone, moment, purgeSetting) { }
            /// <summary>
            /// The primary key is day, epic and member, so an epic with two owners on one day
            /// yields two rows.
            /// </summary>
            public override TableSchema DesiredSchema  { get { return new TableSchema { new PKColumn("DateKey", SqlDbType.Int), new PKColumn("EpicKey", SqlDbType.Int), new PKColumn(Column.MEMBER_KEY, SqlDbType.Int) }; } }
			/// <summary>
			/// (DateKey, EpicKey) must exist in Fact.Epic, and the member key gets its own
			/// single-column key.
			/// </summary>
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] {  ForeignKeyOn("DateKey"), ForeignKey.Columns("DateKey", "EpicKey").References("Fact.Epic"),  ForeignKeyOn(Column.MEMBER_KEY), }; }
	
			/// <summary>
			/// Method calls bind tighter than +, so AndDateKeyAtLeast is applied only to the
			/// join-and-where literal. That result is then added to the FromDay result, which needs
			/// a + defined between those types. Each join picks the row version current at
			/// LastAuditID; isnull(AuditEnd, 2000000000) turns an open row's null end into a bound
			/// that any LastAuditID below it passes.
			/// </summary>
			protected override ParameterizedSql ExtractionSql { get {
				return "select DateKey, EpicOid=WorkitemID, MemberOid=MemberID".FromDay(Timezone.Offset, Moment, _purgeSetting.ExtractionDayLimit)
					+ @"
						join WorkitemOwners EpicOwner on EpicOwner.AuditBegin<=LastAuditID and LastAuditID<isnull(EpicOwner.AuditEnd,2000000000)
						join BaseAsset Asset on Asset.AuditBegin<=LastAuditID and LastAuditID<isnull(Asset.AuditEnd,2000000000) and Asset.ID=EpicOwner.WorkitemID
						join BaseAsset Owner on Owner.AuditBegin<=LastAuditID and LastAuditID<isnull(Owner.AuditEnd,2000000000) and Owner.ID=EpicOwner.MemberID
						where
							Asset.AssetType = 'Epic'
							and Asset.AssetState < 192 
							and Owner.AssetState < 192"
					.AndDateKeyAtLeast(LastLoaded);
			}}
		}

		/// <summary>
		/// Links primary workitems to the defects that affect them, as of Moment, filtering only on
		/// the DefectAffectedPrimaryWorkitems audit window.
		/// </summary>
		public class PrimaryWorkitemBrokenByDefect : BridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemBrokenByDefect(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("PrimaryWorkitemKey", SqlDbType.Int), new PKColumn("DefectKey", SqlDbType.Int) }; } }
			/// <summary>
			/// Both the workitem key and the defect key reference
			/// Dim.PrimaryWorkitem.PrimaryWorkitemKey, so a defect is looked up in that same
			/// dimension.
			/// </summary>
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From("PrimaryWorkitemKey").To("Dim.PrimaryWorkitem","PrimaryWorkitemKey"), ForeignKey.From("DefectKey").To("Dim.PrimaryWorkitem","PrimaryWorkitemKey") }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(
					@"SELECT PrimaryWorkitemID, DefectID
                            FROM DefectAffectedPrimaryWorkitems DAPW 
                            where DAPW.AuditBegin<={0} and (DAPW.[AuditEnd] is null or {0} < DAPW.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Copies primary workitem dependency links as of Moment. As in EpicDependencies, ID2
		/// becomes upstream and ID1 becomes downstream, and neither end's AssetState is checked.
		/// </summary>
		public class PrimaryWorkitemDependencies : BridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemDependencies(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("UpstreamPrimaryWorkitemKey", SqlDbType.Int), new PKColumn("DownstreamPrimaryWorkitemKey", SqlDbType.Int) }; } }
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From("UpstreamPrimaryWorkitemKey").To("Dim.PrimaryWorkitem","PrimaryWorkitemKey"), ForeignKey.From("DownstreamPrimaryWorkitemKey").To("Dim.PrimaryWorkitem","PrimaryWorkitemKey") }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(
					@"SELECT PrimaryWorkitemID2 UpstreamPrimaryWorkitemKey, PrimaryWorkitemID1 DownstreamPrimaryWorkitemKey
                            FROM PrimaryWorkitemDependencies
                            where PrimaryWorkitemDependencies.AuditBegin<={0} and (PrimaryWorkitemDependencies.[AuditEnd] is null or {0} < PrimaryWorkitemDependencies.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Links primary workitems to requests from RequestPrimaryWorkitems, as of Moment.
		/// </summary>
		public class PrimaryWorkitemRequest : BridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemRequest(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
            /// <summary>
            /// The primary key is workitem plus request, and both columns also carry single-column
            /// foreign keys via ForeignKeyOn.
            /// </summary>
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("PrimaryWorkitemKey", SqlDbType.Int), new PKColumn(Column.REQUEST_KEY, SqlDbType.Int) }; } }
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[]  { ForeignKeyOn("PrimaryWorkitemKey"), ForeignKeyOn(Column.REQUEST_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"
						SELECT RequestID RequestOid, PrimaryWorkitemID PrimaryWorkitemOid
						FROM RequestPrimaryWorkitems
						where RequestPrimaryWorkitems.AuditBegin<={0} and (RequestPrimaryWorkitems.[AuditEnd] is null or {0}<RequestPrimaryWorkitems.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Links primary workitems to the issues they resolve, read from IssuePrimaryWorkitems as
		/// of Moment. It has the same two-key shape as PrimaryWorkitemRequest.
		/// </summary>
		public class PrimaryWorkitemResolvedIssue : BridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemResolvedIssue(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("PrimaryWorkitemKey", SqlDbType.Int), new PKColumn(Column.ISSUE_KEY, SqlDbType.Int) }; } }
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[]  { ForeignKeyOn("PrimaryWorkitemKey"), ForeignKeyOn(Column.ISSUE_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"
						SELECT IssueID IssueOid, PrimaryWorkitemID PrimaryWorkitemOid
						FROM IssuePrimaryWorkitems
						where IssuePrimaryWorkitems.AuditBegin<={0} and (IssuePrimaryWorkitems.[AuditEnd] is null or {0}<IssuePrimaryWorkitems.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Records which list values a scheme has selected, read from SchemeSelectedValues as of
		/// Moment.
		/// </summary>
		public class ListValuesInScheme : BridgeLoader, IHaveDesiredSchema {
			public ListValuesInScheme(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn(Column.SCHEME_KEY, SqlDbType.Int), new PKColumn(Column.LIST_VALUE_KEY, SqlDbType.Int) }; } }
			/// <summary>
			/// Only the scheme column gets a foreign key, to Dim.Scheme; the list value column has
			/// none declared here.
			/// </summary>
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From(Column.SCHEME_KEY).To("Dim.Scheme", Column.SCHEME_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(
					@"SELECT ListID as ListValueKey, SchemeID as SchemeKey
                            FROM SchemeSelectedValues ssv
                            where (ssv.AuditBegin<={0} and (ssv.[AuditEnd] is null or {0} < ssv.[AuditEnd]))", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Keeps only those primary workitem dependencies where both ends are Stories, storing them
		/// as upstream and downstream story keys.
		/// </summary>
		public class StoryDependsOnStory : BridgeLoader, IHaveDesiredSchema {
			public StoryDependsOnStory(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn(Column.UPSTREAM_STORY_KEY, SqlDbType.Int), new PKColumn(Column.DOWNSTREAM_STORY_KEY, SqlDbType.Int) }; } }
            /// <summary>
            /// Both ends must exist in Dim.PrimaryWorkitem under its PRIMARY_WORKITEM_KEY column.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From(Column.UPSTREAM_STORY_KEY).To("Dim.PrimaryWorkitem", Column.PRIMARY_WORKITEM_KEY), ForeignKey.From(Column.DOWNSTREAM_STORY_KEY).To("Dim.PrimaryWorkitem", Column.PRIMARY_WORKITEM_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				// Only the PWD dependency row gets the Moment audit window. The Story test reads
				// AssetType from PrimaryWorkitem_Now rows, which have no audit condition here. As
				// in the other dependency loaders, ID2 is upstream and ID1 is downstream.
				return string.Format(
					@"SELECT PrimaryWorkitemID2 UpstreamStoryOid, PrimaryWorkitemID1 DownstreamStoryOid
                            FROM PrimaryWorkitemDependencies PWD
                            JOIN PrimaryWorkitem_Now PWI1  ON PWI1.ID = PWD.PrimaryWorkitemID1
                            JOIN PrimaryWorkitem_Now PWI2  ON PWI2.ID = PWD.PrimaryWorkitemID2
                            where PWD.AuditBegin<={0} and (PWD.[AuditEnd] is null or {0} < PWD.[AuditEnd])
                            and PWI1.AssetType = 'Story' AND PWI2.AssetType = 'Story'", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Records which issues block which primary workitems, one row per DateKey. It has the same
		/// shape as EpicBlockedByIssue but reads IssueBlockedPrimaryWorkitems.
		/// </summary>
		public class PrimaryWorkitemBlockedByIssue : HistoricalBridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemBlockedByIssue(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting) : base(extractFromConnection, loadToConnection, options, timezone, moment, purgeSetting) { }
            public override TableSchema DesiredSchema  { get { return new TableSchema { new PKColumn("DateKey", SqlDbType.Int), new PKColumn(Column.PRIMARY_WORKITEM_KEY, SqlDbType.Int), new PKColumn(Column.ISSUE_KEY, SqlDbType.Int) }; } }
            /// <summary>
            /// The composite key maps this table's PRIMARY_WORKITEM_KEY onto the WORKITEM_KEY
            /// column of Fact.PrimaryWorkitem, together with DateKey. The issue side references
            /// Fact.Issue on DateKey and the issue key.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] {  ForeignKeyOn("DateKey"), ForeignKeyOn(Column.PRIMARY_WORKITEM_KEY), ForeignKeyOn(Column.ISSUE_KEY),ForeignKey.Columns("DateKey", Column.PRIMARY_WORKITEM_KEY).References("Fact.PrimaryWorkitem", "DateKey", Column.WORKITEM_KEY), ForeignKey.Columns("DateKey", Column.ISSUE_KEY).References("Fact.Issue") }; }
	
			/// <summary>
			/// The unprefixed PrimaryWorkitemID and IssueID resolve to the WorkitemIssue alias, and
			/// both joined BaseAsset rows must pass NotClosed for that day.
			/// </summary>
			protected override ParameterizedSql ExtractionSql {
				get { return "select DateKey, PrimaryWorkitemOid=PrimaryWorkitemID, IssueOid=IssueID".FromDay(Timezone.Offset, Moment, _purgeSetting.ExtractionDayLimit)
						.JoinByAudit("IssueBlockedPrimaryWorkitems", "WorkitemIssue")
						.JoinByIdAndAudit("BaseAsset", "Workitem", "WorkitemIssue.PrimaryWorkitemID")
						.JoinByIdAndAudit("BaseAsset", "Issue", "WorkitemIssue.IssueID")
						.Where("Workitem".NotClosed()).And("Issue".NotClosed())
						.AndDateKeyAtLeast(LastLoaded);
				}
			}
		}

		/// <summary>
		/// Links goals to the projects that target them, as of Moment. The project end is joined as
		/// the BaseAsset alias Scope and is output as ProjectOid.
		/// </summary>
		public class GoalTargetedByProject : BridgeLoader, IHaveDesiredSchema {
			public GoalTargetedByProject(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
            /// <summary>
            /// The primary key is goal plus project, and each column also gets its own foreign key
            /// via ForeignKeyOn.
            /// </summary>
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn(Column.GOAL_KEY, SqlDbType.Int), new PKColumn(Column.PROJECT_KEY, SqlDbType.Int) }; } }
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKeyOn(Column.GOAL_KEY), ForeignKeyOn(Column.PROJECT_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"select 
							GoalOid = Goal.ID,
							ProjectOid = Scope.ID
							from GoalTargetedBy Bridge
							join BaseAsset Goal on Goal.ID=Bridge.GoalID and Goal.AuditBegin<={0} and (Goal.[AuditEnd] is null or {0}<Goal.[AuditEnd])
							join BaseAsset Scope on Scope.ID=Bridge.ScopeID and Scope.AuditBegin<={0} and (Scope.[AuditEnd] is null or {0}<Scope.[AuditEnd])
							where Bridge.AuditBegin<={0} and (Bridge.[AuditEnd] is null or {0}<Bridge.[AuditEnd])
							and  
							Goal.AssetState < 192
							and
							Scope.AssetState < 192
						", Moment.Id);
			}}
		}

		/// <summary>
		/// Links primary workitems to the build runs that completed them, read from
		/// BuildRunCompletesPrimaryWorkitems as of Moment.
		/// </summary>
		public class PrimaryWorkitemCompletedInBuildRun : BridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemCompletedInBuildRun(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn(Column.PRIMARY_WORKITEM_KEY, SqlDbType.Int), new PKColumn(Column.BUILD_RUN_KEY, SqlDbType.Int) }; } }
            /// <summary>
            /// Only the workitem column gets a foreign key; BUILD_RUN_KEY is in the primary key but
            /// has no reference declared here.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[]  { ForeignKeyOn(Column.PRIMARY_WORKITEM_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"
						SELECT BuildRunID BuildRunOid, PrimaryWorkitemID PrimaryWorkitemOid
						FROM BuildRunCompletesPrimaryWorkitems
						where BuildRunCompletesPrimaryWorkitems.AuditBegin<={0} and (BuildRunCompletesPrimaryWorkitems.[AuditEnd] is null or {0}<BuildRunCompletesPrimaryWorkitems.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Links defects to the build runs that found them, read from BuildRunFoundDefects as of
		/// Moment.
		/// </summary>
		public class DefectFoundInBuildRun : BridgeLoader, IHaveDesiredSchema {
			public DefectFoundInBuildRun(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn(Column.DEFECT_KEY, SqlDbType.Int), new PKColumn(Column.BUILD_RUN_KEY, SqlDbType.Int) }; } }
            /// <summary>
            /// DEFECT_KEY references Dim.PrimaryWorkitem, the same dimension
            /// PrimaryWorkitemBrokenByDefect uses for defects. The build run column has no foreign
            /// key.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKey.From(Column.DEFECT_KEY).To("Dim.PrimaryWorkitem", Column.PRIMARY_WORKITEM_KEY) }; }
			protected override ParameterizedSql ExtractionSql { get {
				return string.Format(@"
						SELECT BuildRunID BuildRunOid, DefectID DefectOid
						FROM BuildRunFoundDefects
						where BuildRunFoundDefects.AuditBegin<={0} and (BuildRunFoundDefects.[AuditEnd] is null or {0}<BuildRunFoundDefects.[AuditEnd])", this.Moment.Id);
			}}
		}

		/// <summary>
		/// Links members to projects by reading dbo.EffectiveACL, keeping every row where
		/// RightsMask is greater than zero.
		/// </summary>
		public class ProjectMember : BridgeLoader, IHaveDesiredSchema {
			/// <summary>
			/// ExcludeFromAdHoc is called while the loader is constructed, and it is the only
			/// constructor in this container that calls it.
			/// </summary>
			public ProjectMember(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { ExcludeFromAdHoc(); }
            public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn(Column.MEMBER_KEY, SqlDbType.Int), new PKColumn(Column.PROJECT_KEY, SqlDbType.Int) }; } }
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKeyOn(Column.MEMBER_KEY), ForeignKeyOn(Column.PROJECT_KEY) }; }
			/// <summary>
			/// Unlike the other snapshot loaders, this query uses no string.Format and no audit
			/// window, so Moment has no effect on which rows are read.
			/// </summary>
			protected override ParameterizedSql ExtractionSql { get {
				return @"select
							ProjectOid = ScopeID,
							MemberOid = MemberID
						from dbo.EffectiveACL
						where RightsMask>0
						"; }}
		}
	
		/// <summary>
		/// Links members to member groups as of Moment. The group end is read from the Label table,
		/// not BaseAsset, and must also pass the AssetState test.
		/// </summary>
		public class MemberGroup : BridgeLoader, IHaveDesiredSchema {
			public MemberGroup(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("MemberKey", SqlDbType.Int), new PKColumn("MemberGroupKey", SqlDbType.Int) }; } }
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKeyOn("MemberKey"), ForeignKeyOn("MemberGroupKey") }; }
			protected override ParameterizedSql ExtractionSql { get {
				// The link row and both joined rows must be current at Moment.Id, and both the
				// member and the group must pass the AssetState test.
				return string.Format(@"select
							MemberOid = Member.ID, 
							MemberGroupOid = MemberGroup.ID
						from MemberMemberLabels Bridge
						join BaseAsset Member on Member.ID=Bridge.MemberID and Member.AuditBegin<={0} and (Member.[AuditEnd] is null or {0}<Member.[AuditEnd])
						join Label MemberGroup on MemberGroup.ID=Bridge.MemberLabelID and MemberGroup.AuditBegin<={0} and (MemberGroup.[AuditEnd] is null or {0}<MemberGroup.[AuditEnd])
						where 
							Bridge.AuditBegin<={0} and (Bridge.[AuditEnd] is null or {0}<Bridge.[AuditEnd])
							and  
							Member.AssetState < 192
							and
							MemberGroup.AssetState < 192
						", Moment.Id);
			}}
		}

		/// <summary>
		/// Records, per DateKey, the goals that apply to each Story or Defect. A goal also applies
		/// when it is attached to any ancestor in the workitem parent hierarchy.
		/// </summary>
		public class PrimaryWorkitemGoal : HistoricalBridgeLoader, IHaveDesiredSchema {
			public PrimaryWorkitemGoal(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting) : base(extractFromConnection, loadToConnection, options, timezone, moment, purgeSetting) { }
            public override TableSchema DesiredSchema  { get { return new TableSchema { new PKColumn("DateKey", SqlDbType.Int), new PKColumn(Column.PRIMARY_WORKITEM_KEY, SqlDbType.Int), new PKColumn(Column.GOAL_KEY, SqlDbType.Int) }; } }
            /// <summary>
            /// (DateKey, PRIMARY_WORKITEM_KEY) must exist in Fact.Workitem under its DateKey and
            /// WORKITEM_KEY columns, and goal and day keys get their own references.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] {  ForeignKeyOn("DateKey"), ForeignKeyOn(Column.PRIMARY_WORKITEM_KEY), ForeignKeyOn(Column.GOAL_KEY),ForeignKey.Columns("DateKey", Column.PRIMARY_WORKITEM_KEY).References("Fact.Workitem", "DateKey", Column.WORKITEM_KEY)}; }
			protected override ParameterizedSql ExtractionSql {
				get { 
					// The hierarchy H is joined only on rows with a null AuditEnd, so the current
					// tree is used for every day. The asset and goal rows, by contrast, are
					// matched at that day's LastAuditID. DISTINCT collapses duplicates: if a
					// story's parent and grandparent both carry goal G, the two paths give one
					// row. As in EpicOwner, AndDateKeyAtLeast binds only to the appended literal.
					return "select distinct DateKey, PrimaryWorkitemOid=Workitem.ID, GoalOid=Goal.ID".FromDay(Timezone.Offset, Moment, _purgeSetting.ExtractionDayLimit)
						+ @"
						join BaseAsset Workitem on Workitem.AuditBegin<=LastAuditID and LastAuditID<isnull(Workitem.AuditEnd,2000000000)
						join WorkitemParentHierarchy H on H.AuditEnd is null and H.DescendantID=Workitem.ID
						join WorkitemGoals on WorkitemGoals.AuditBegin<=LastAuditID and LastAuditID<isnull(WorkitemGoals.AuditEnd,2000000000) and WorkitemGoals.WorkitemID=H.AncestorID
						join BaseAsset Goal on Goal.AuditBegin<=LastAuditID and LastAuditID<isnull(Goal.AuditEnd,2000000000) and Goal.ID=WorkitemGoals.GoalID
						where
							Workitem.AssetType in ('Story', 'Defect')
							and Workitem.AssetState<192
							and Goal.AssetState<192"
						.AndDateKeyAtLeast(LastLoaded);
				}
			}
		}

		/// <summary>
		/// Links projects to programs. A program label on a scope is applied to every descendant of
		/// that scope through ScopeParentHierarchy.
		/// </summary>
		public class ProjectProgram : BridgeLoader, IHaveDesiredSchema {
			public ProjectProgram(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment): base(extractFromConnection, loadToConnection, moment) { }
			public override TableSchema DesiredSchema { get { return new TableSchema { new PKColumn("ProjectKey", SqlDbType.Int), new PKColumn("ProgramKey", SqlDbType.Int) }; } }
			public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] { ForeignKeyOn("ProjectKey"), ForeignKeyOn("ProgramKey") }; }
			protected override ParameterizedSql ExtractionSql { get {
				// The label row and the Tree row both need audit windows containing Moment.Id, and
				// the project and program rows must be current and pass AssetState. DISTINCT
				// removes repeats: if two scopes above a project both carry program P, the project
				// still gets one row for P.
				return string.Format(@"select distinct
							ProjectOid = Project.ID, 
							ProgramOid = Program.ID
						from ScopeScopeLabels Bridge
						join ScopeParentHierarchy Tree on Tree.AncestorID=Bridge.ScopeID
						join BaseAsset Project on Project.ID=Tree.DescendantID and Project.AuditBegin<={0} and (Project.[AuditEnd] is null or {0}<Project.[AuditEnd])
						join Label Program on Program.ID=Bridge.ScopeLabelID and Program.AuditBegin<={0} and (Program.[AuditEnd] is null or {0}<Program.[AuditEnd])
						where 
							Bridge.AuditBegin<={0} and (Bridge.[AuditEnd] is null or {0}<Bridge.[AuditEnd])
							and 
                            Tree.AuditBegin<={0} and (Tree.[AuditEnd] is null or {0}<Tree.[AuditEnd])
							and  
							Project.AssetState < 192
							and
							Program.AssetState < 192
						", Moment.Id);
			}}
		}

		/// <summary>
		/// Records workitem owners per DateKey for Story, Defect, Task and Test assets. It reads
		/// the same WorkitemOwners table as EpicOwner with a different type filter.
		/// </summary>
		public class WorkitemOwner : HistoricalBridgeLoader, IHaveDesiredSchema {
			public WorkitemOwner(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting) : base(extractFromConnection, loadToConnection, options, timezone, moment, purgeSetting) { }
            public override TableSchema DesiredSchema  { get { return new TableSchema { new PKColumn("DateKey", SqlDbType.Int), new PKColumn(Column.WORKITEM_KEY, SqlDbType.Int), new PKColumn(Column.MEMBER_KEY, SqlDbType.Int) }; } }
            /// <summary>
            /// (DateKey, WORKITEM_KEY) must exist in Fact.Workitem, and the member key gets its own
            /// reference.
            /// </summary>
            public override IEnumerable<ForeignKeySpecification> GetForeignKeys() { return new[] {  ForeignKeyOn("DateKey"), ForeignKey.Columns("DateKey", Column.WORKITEM_KEY).References("Fact.Workitem"),  ForeignKeyOn(Column.MEMBER_KEY), }; }
	
			protected override ParameterizedSql ExtractionSql { get {
				// Each join keeps the version current at LastAuditID, using 2000000000 in place of
				// a null AuditEnd. AndDateKeyAtLeast binds only to the appended literal before the
				// two parts are combined with +.
				return "select DateKey, WorkitemOid=WorkitemID, MemberOid=MemberID".FromDay(Timezone.Offset, Moment, _purgeSetting.ExtractionDayLimit)
					+ @"
						join WorkitemOwners WorkitemOwner on WorkitemOwner.AuditBegin<=LastAuditID and LastAuditID<isnull(WorkitemOwner.AuditEnd,2000000000)
						join BaseAsset Workitem on Workitem.AuditBegin<=LastAuditID and LastAuditID<isnull(Workitem.AuditEnd,2000000000) and Workitem.ID=WorkitemOwner.WorkitemID
						join BaseAsset Owner on Owner.AuditBegin<=LastAuditID and LastAuditID<isnull(Owner.AuditEnd,2000000000) and Owner.ID=WorkitemOwner.MemberID
						where
							Workitem.AssetType in ('Story', 'Defect', 'Task', 'Test')
							and Workitem.AssetState<192 
							and Owner.AssetState<192"
					.AndDateKeyAtLeast(LastLoaded);
			}}
		}
	}
}
