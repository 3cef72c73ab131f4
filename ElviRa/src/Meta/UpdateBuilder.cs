/*
 * Gathers asset inserts and updates, rank moves and blob writes for one change into a single Batch
 * and runs it against a data store. Callers get statement objects through IBatch.Update, queue
 * blobs, rank changes and callbacks, then call Execute. Execute first renders the Audit insert, so
 * the later statements built here can refer to AuditIDVariable. It then renders the queued
 * statements, the rank procedures, the Asset_Now audit stamps and the change events, and finally a
 * select of the event log. After the batch has run it turns event rows into EventEntry objects,
 * writes the blobs and fires the success callbacks. The alias generator, the shared _map and the
 * temp tables created on first use tie the parts together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Relational;


namespace ElviRa.Meta
{
    using RankKey=System.Collections.Generic.Pair<ElviRa.Relational.LiteralExpression, Rank>;

    internal class UpdateBuilder : IBatch
    {
        public readonly IMetaModel Meta;
        public readonly AliasGenerator Generate;
        public readonly Batch Batch;
		private RankUpdateManager _rankManager;
        public Expression ReasonID { get; private set; }
        public Expression CommentID { get; private set; }

        /// <summary>
        /// One Hashtable handed to every AssetInsert and AssetUpdate and to EnlistAssetTable, so
        /// every statement rendered for this batch works against the same map.
        /// </summary>
        private readonly IDictionary _map = new Hashtable();
        /// <summary>
        /// Output parameter filled by the Audit insert in RenderGenerateAudit; rank procedures,
        /// Asset_Now stamps and event rows all use it.
        /// </summary>
        public readonly Variable AuditIDVariable;
        public readonly Variable ChangedByIDVariable;
        /// <summary>
        /// Filled with the highest Audit ID read just before this batch inserts its own Audit row.
        /// </summary>
        public readonly Variable LastAuditVariable;
        private SelectStatement _getEventsSelect;
        private string _reason;
        private string _comment;
        private readonly ICollection<EventEntry> _events = new List<EventEntry>();
        private TempTableBase _eventLogTable;
        private TempTableBase _Tracked;
        /// <summary>
        /// Filled through TrackUnknownAssetTypeOne; when the list is not empty, the Asset_Now
        /// update resolves the asset type through these types' tables instead of only the tracked
        /// column.
        /// </summary>
        private readonly IList<AssetType> _trackedUnknownMultiMultiAssetTypesOne = new List<AssetType>();
        private readonly IList<AssetType> _trackedUnknownMultiMultiAssetTypesTwo = new List<AssetType>();
        private readonly IList _statements;
        private readonly IList _blobs;
        private Oid _userId;

        /// <summary>
        /// Multicast delegate built up by OnSuccess and invoked once at the end of a successful
        /// Execute.
        /// </summary>
        private event Action _onSuccess;

        public UpdateBuilder(IMetaModel meta)
        {
            Meta = meta;
            Generate = AliasGenerator.Create();
            Batch = new Batch();
            AuditIDVariable = Batch.OutputParameter(Generate.Alias("auditid"), DbType.Int32);
            LastAuditVariable = Batch.OutputParameter(Generate.Alias("lastAuditId"), DbType.Int32);
            // Starts as DB.Null, so the audit row gets a NULL ChangedByID unless UserID is set
            // before Execute.
            ChangedByIDVariable = Batch.InputParameter(Generate.Alias("changedbyid"), DbType.Int32, DB.Null);
            _statements = new ArrayList();
            _blobs = new ArrayList();
        }

        public Oid UserID
        {
            get { return _userId; }
            set
            {
                _userId = value;
                // A null Oid is stored as DB.Null; otherwise the Oid's Key becomes the parameter
                // value.
                ChangedByIDVariable.Value = value == null ? DB.Null : value.Key;
            }
        }

        public string Reason
        {
            set { _reason = value; }
        }

        public string Comment
        {
            set { _comment = value; }
        }

        public int? Audit
        {
            // The output parameter value is unboxed with an int cast, so read this only after
            // Execute has run the batch.
            get { return (int) AuditIDVariable.Value; }
        }

        private int LastAudit
        {
            // Stamped on every EventEntry that ReadEventLog builds.
            get { return (int) LastAuditVariable.Value; }
        }

        public IEnumerable<EventEntry> Events
        {
            get { return _events; }
        }
        
        public Target EventLogTable
        {
            // Created on first access and registered in Batch.TempTables.
            // RenderAssetTypeChangeEvents always touches it, so every Execute declares this table.
            get
            {
                if (null == _eventLogTable)
                {
                    var table = DeclareEventLogTable(Generate.Alias("EventLog"));
                    Batch.TempTables.Add(table);
                    _eventLogTable = table;
                }
                return _eventLogTable;
            }
        }

        private static TempTableBase DeclareEventLogTable(string alias)
        {
            // Any style other than TableVariable or Udtt falls through to a plain temp table.
            switch (MetaConfiguration.EventLogStyle)
            {
                case MetaConfiguration.KeySetStyles.TableVariable:
                    return DeclareEventLogTableVariable(alias);
                case MetaConfiguration.KeySetStyles.Udtt:
                    return DeclareEventLogUdttVariable(alias);
            }
            return DeclareEventLogTempTable(alias);
        }

        private static TempTableBase DeclareEventLogTempTable(string alias)
        {
            return DefineEventLogColumns(new TempTable(alias));
        }
        private static TempTableBase DeclareEventLogTableVariable(string alias)
        {
            return DefineEventLogColumns(new TableVariable(alias));
        }
        /// <summary>
        /// The column names must match the ones ReadEventLog reads back and the ones
        /// RenderAssetTypeChangeEvents inserts into.
        /// </summary>
        private static InlineDefinedTable  DefineEventLogColumns(InlineDefinedTable table)
        {
            table.DefineColumn("AuditID", DbType.Int32);
            table.DefineColumn("AssetType", DbType.AnsiStringFixedLength).SetOrdinal();
            table.DefineColumn("AssetID", DbType.Int32);
            table.DefineColumn("EventName", DbType.AnsiStringFixedLength).SetOrdinal();
            return table;
        }
        private static TempTableBase DeclareEventLogUdttVariable(string alias)
        {
            // No columns are defined here, so the predefined table type dbo.__eventlog must supply
            // the same AuditID, AssetType, AssetID and EventName columns.
            return new UserDefinedTableVariable(alias, "dbo.__eventlog");
        }
        public Target Tracked
        {
            // Created lazily. RenderAssetChanges emits its Asset_Now updates only if some caller
            // touched this property before Execute.
            get
            {
                if (null == _Tracked)
                {
                    _Tracked = AssetMaintainHistory.DeclareTrackedTable(Generate.Alias("Tracked"));
                    Batch.TempTables.Add(_Tracked);
                }
                return _Tracked;
            }
        }

        /// <summary>
        /// When set, RenderAssetChanges adds a second Asset_Now pass driven by the ID2 and
        /// AssetType2 columns.
        /// </summary>
        public bool IsTwoTracked { get; set; }

        public IRankUpdateManager RankManager
        {
            get
            {
                if (null == _rankManager)
                {
                    _rankManager = new RankUpdateManager();
                }
                return _rankManager;
            }
        }



        IBatchUpdate IBatch.Update(IAssetType assettype, Oid oid)
        {
            // A null Oid marks a new asset, so it becomes an insert. Either branch throws a
            // DataException for an asset type that has subtypes.
            if (oid.IsNull)
            {
                return Insert((AssetType) assettype);
            }
            else
            {
                return Update((AssetType) assettype, oid);
            }
        }

        public void Execute(IDataStore store)
        {
            // A transaction is opened only when blobs are queued, because they are written through
            // separate WriteBlob calls after the batch. The commit then covers both the batch and
            // the blob writes.
            var wasSaved = _blobs.Count > 0;
            if (wasSaved)
            {
                store.BeginTransaction();
            }

            try
            {
                // The audit statements must come first: the queued statements, the rank procedures
                // and the event inserts all rendered after them refer to AuditIDVariable.
                RenderGenerateAudit();
                foreach (AssetUpdateBase statement in _statements)
                {
                    statement.Render();
                }
				if (_rankManager != null)
				{
					_rankManager.Render(Batch,AuditIDVariable);
				}
                RenderAssetChanges();
                RenderAssetTypeChangeEvents();
                RenderGetEvents();

                store.Execute(Batch);
                // The event select's Result rows exist only after store.Execute, so events are
                // read here and not while rendering.
                ReadEventLog();
                // Blobs go after the batch because BlobInfo reads the id and handle variables that
                // the batch fills.
                foreach (BlobSave save in _blobs)
                {
                    store.WriteBlob(save.BlobInfo, save.Data);
                }
                if (wasSaved)
                {
                    store.CommitTransaction();
                }

                if (_onSuccess != null)
                {
                    _onSuccess();
                }
            }
            catch
            {
                // Work done in this transaction is rolled back before the original exception is
                // rethrown.
                if (wasSaved)
                {
                    store.RollbackTransaction();
                }
                throw;
            }
        }

        private void RenderAssetChanges()
        {
            if (_Tracked != null)
            {
                Batch.Comment("Track Audits One");
                Batch.Statements.Add(UpdateAssetNowFromTracked(_trackedUnknownMultiMultiAssetTypesOne, "ID1", "AssetType1"));

                if (IsTwoTracked)
                {
                    Batch.Comment("Track Audits Two");
                    Batch.Statements.Add(UpdateAssetNowFromTracked(_trackedUnknownMultiMultiAssetTypesTwo, "ID2", "AssetType2"));
                }
            }
        }

        /// <summary>
        /// Sets Asset_Now.AuditBegin to the new audit ID for each row whose ID matches the tracked
        /// id column and whose AssetType matches the resolved type. For example, with types A and B
        /// registered and a tracked row whose type column is NULL, the match uses coalesce(tracked
        /// type, A's AssetType, B's AssetType), which takes the first non-null value.
        /// </summary>
        private UpdateStatement UpdateAssetNowFromTracked(IEnumerable<AssetType> trackedUnknownMultiMultiAssetTypes, string id, string assetType)
        {
            var update = new UpdateStatement("Asset_Now");
            update.Update("AuditBegin", AuditIDVariable);
            FromClause tracked = update.From(_Tracked, Generate.Alias("Tracked"));
            update.WhereFieldEqual("ID", tracked[id]);
            var originalAssetType = tracked[assetType];
            
            Expression where;
            if (trackedUnknownMultiMultiAssetTypes.Any())
            {
                var colaesceExpression = Expression.Function("coalesce", originalAssetType);
                var wrapper = new FromClauseWrapper(tracked, id, false);

                // Distinct keeps a type that was registered several times from being enlisted more
                // than once in the coalesce.
                foreach (AssetType assetType1 in trackedUnknownMultiMultiAssetTypes.Distinct())
                {
                    colaesceExpression.Arguments.Add(assetType1.EnlistAssetTable(null, wrapper, _map, Generate, Expression.Null())["AssetType"]);
                }
                where = colaesceExpression;
            }
            else
            {
                where = originalAssetType;
            }
            update.WhereFieldEqual("AssetType", where);
            return update;
        }

        /// <summary>
        /// For each row in AssetAudit or MultiMultiAudit that carries this batch's audit ID, one
        /// event row is written to the event log, named by the asset type plus ".Changed". A row of
        /// type Foo with ID 42 gives AssetID 42 and EventName "Foo.Changed".
        /// </summary>
        private void RenderAssetTypeChangeEvents()
        {
            string alias = Generate.Alias("AssetAudits");
            SimpleSelectStatement select = GetAssetAuditFrom("AssetAudit", alias);
            select.Union = GetAssetAuditFrom("MultiMultiAudit", alias);
            var sql = new InsertStatement(select, EventLogTable);
            sql.Insert("AuditID", AuditIDVariable);
            sql.Insert("AssetType", select["AssetType"]);
            sql.Insert("AssetID", select["ID"]);
            sql.Insert("EventName",
                       Expression.Concatenation(
                           select["AssetType"], Expression.Literal(".Changed", DbType.AnsiStringFixedLength)));
            Batch.Comment("Asset Changes to Event Log");
            Batch.Statements.Add(sql);
        }

        /// <summary>
        /// Both halves of the union use the same alias and the same two columns, so
        /// select["AssetType"] and select["ID"] address either half.
        /// </summary>
        private SimpleSelectStatement GetAssetAuditFrom(string tablename, string alias)
        {
            var select = new SimpleSelectStatement();
            FromClause FromAssetAudit = select.From(tablename, alias);
            select.Select(FromAssetAudit["ID"]);
            select.Select(FromAssetAudit["AssetType"]);
            select.WhereEqual(FromAssetAudit["AuditID"], AuditIDVariable);
            return select;
        }



        private void RenderGetEvents()
        {
            if (_eventLogTable != null)
            {
                Batch.Comment("Event Log");
                // The select is kept in a field so that ReadEventLog can read its Result after the
                // store has run the batch.
                _getEventsSelect = new SimpleSelectStatement();
                _getEventsSelect.From(_eventLogTable, Generate.Alias("EventLog"));
                Batch.Statements.Add(_getEventsSelect);
            }
        }

        private void ReadEventLog()
        {
            if (_getEventsSelect != null)
            {
                foreach (DataRow row in _getEventsSelect.Result.Rows)
                {
                    // The Oid is built from the row's asset type token, asset ID and audit ID.
                    // Each entry gets the same LastAudit value and the current UserID.
                    var oid = new Oid(Meta.GetAssetType((string)row["AssetType"]), (int)row["AssetID"], (int)row["AuditID"]);
                    var definition = Meta.GetEventDefinition((string)row["EventName"]);
                    var entry = new EventEntry(oid, LastAudit, UserID, definition);
                    _events.Add(entry);
                }
            }
        }

        /// <summary>
        /// The id and handle variables only get their values when the batch runs, and queuing any
        /// blob makes Execute transactional.
        /// </summary>
        public void QueueBlobSave(string tablename, string columnname, Blob blob, Variable id, Variable handle)
        {
            _blobs.Add(new BlobSave(tablename, columnname, blob, id, handle));
        }

        private AssetInsert Insert(AssetType assettype)
        {
            if (assettype.HasTypes)
            {
                throw new DataException("Attempt to insert a non-leaf AssetType: " + assettype.Token);
            }
            // Each insert gets its own output parameter, which receives the key of the new asset.
            Variable id = Batch.OutputParameter(Generate.Alias("id"), DbType.Int32);
            var insert = new AssetInsert(this, assettype, id, _map);
            _statements.Add(insert);
            return insert;
        }

        private AssetUpdate Update(AssetType assettype, Oid oid)
        {
            if (assettype.HasTypes)
            {
                throw new DataException("Attempt to update a non-leaf AssetType: " + assettype.Token);
            }
            var update = new AssetUpdate(this, assettype, oid, _map);
            _statements.Add(update);
            return update;
        }

        /// <summary>
        /// Reads the current maximum Audit ID without taking locks, then inserts the new Audit row.
        /// Reason and comment become string-table IDs, or SQL NULL when they were never set.
        /// ReasonID and CommentID stay unset until this runs inside Execute.
        /// </summary>
        private void RenderGenerateAudit()
        {
            var select = new SimpleSelectStatement();
            FromClause from = select.From("Audit").SkipLocks();
            select.Assign(LastAuditVariable, Expression.Max(from["ID"]));
            Batch.Statements.Add(select);

            ReasonID = StringToID(_reason, "changereason");
            CommentID = StringToID(_comment, "changecomment");

            var insert = new InsertStatement("Audit", AuditIDVariable);
            insert.Insert("ChangeDateUTC", Expression.CurrentDate());
            insert.Insert("ChangedByID", ChangedByIDVariable);
            insert.Insert("ChangeReason", ReasonID);
            insert.Insert("ChangeComment", CommentID);
            Batch.Statements.Add(insert);
        }

        private Expression StringToID(string value, string varname)
        {
            if (value == null)
            {
                return Expression.Null();
            }

            return StringTable.SaveString(Batch, value, Generate.Alias(varname));
        }

        public void OnSuccess(Action action)
        {
            // Handlers run in the order they were added, after the commit, and only if no
            // exception was thrown earlier in Execute.
            _onSuccess += action;
        }

        public void TrackUnknownAssetTypeOne(AssetType assetType)
        {
            _trackedUnknownMultiMultiAssetTypesOne.Add(assetType);
        }

        public void TrackUnknownAssetTypeTwo(AssetType assetType)
        {
            _trackedUnknownMultiMultiAssetTypesTwo.Add(assetType);
        }

        #region Nested type: BlobSave

        /// <summary>
        /// BlobInfo is built on first access, not in the constructor, because the id and handle
        /// values exist only after the batch has run. It is cached after that.
        /// </summary>
        private class BlobSave
        {
            private readonly Blob _blob;
            private readonly Variable _id;
            private readonly Variable _handle;
            private readonly string _tablename;
            private readonly string _columnname;
            private BlobInfo _blobinfo;

            public BlobSave(string tablename, string columnname, Blob blob, Variable id, Variable handle)
            {
                _tablename = tablename;
                _columnname = columnname;
                _blob = blob;
                _id = id;
                _handle = handle;
            }

            public BlobInfo BlobInfo
            {
                get
                {
                    if (null == _blobinfo)
                    {
                        _blobinfo = new BlobInfo(_tablename, _columnname, (int) _id.Value, _handle.Value, _blob.Size);
                    }
                    return _blobinfo;
                }
            }

            public System.IO.Stream Data
            {
                get { return _blob.Data; }
            }
        }

        #endregion

		#region Nested type: RankUpdateManager

		/// <summary>
		/// Merges rank moves that share a definition and a target rank under one key, so that all
		/// their IDs go out in a single procedure call.
		/// </summary>
		private class RankUpdateManager : IRankUpdateManager
		{
			public void Render(Batch batch, Expression auditID)
			{
			    foreach (RankUpdate rankUpdate in _updates.Values)
                {
                    batch.Comment(rankUpdate.Definition.Value + " " + rankUpdate.NewRank);
                    // Every entry has at least one ID, because UpdateRank adds one right after
                    // creating it. Several IDs use _AssignRanks with a list, and exactly one uses
                    // _AssignRank.
                    if (rankUpdate.IDs.Count > 1)
                    {
                        RenderMultiRank(rankUpdate.Definition, rankUpdate.NewRank, rankUpdate.IDs, batch, auditID);
                    }
                    else
                    {
                        RenderSingleRank(rankUpdate.Definition, rankUpdate.NewRank, rankUpdate.IDs[0], batch, auditID);
                    }
                }
			}

			private static void RenderSingleRank(Expression definition, Rank newrank, Expression id, Batch batch, Expression auditID)
			{
				var proc = new ProcedureStatement("_AssignRank");
				proc.Parameter(auditID);
				proc.Parameter(definition);
				proc.Parameter(id);
				// The rank's integer value is raised by one when the rank is an "after" position.
				// A rank whose integer value is 5 with IsAfter true is passed as 6, and one with
				// IsAfter false is passed as 5.
				proc.Parameter((int)newrank + Adjust(newrank));
				batch.Statements.Add(proc);
			}

			private static void RenderMultiRank(Expression definition, Rank newrank, IEnumerable ids, Batch batch, Expression auditID)
			{
				var proc = new ProcedureStatement("_AssignRanks");
				proc.Parameter(auditID);
				proc.Parameter(definition);
				proc.Parameter(Expression.List(ids));
				proc.Parameter((int)newrank + Adjust(newrank));
				batch.Statements.Add(proc);
			}

			private static int Adjust(Rank newrank)
			{
				return newrank.IsAfter ? 1 : 0;
			}

			public void UpdateRank(Expression id, LiteralExpression expression, Rank newrank)
			{
				var key = new RankKey(expression, newrank);
				RankUpdate update;
				// A repeated definition and rank pair reuses the existing entry, so the IDs pile
				// up in the order in which they were queued.
				if (!_updates.TryGetValue(key, out update))
				{
				    _updates.Add(key, update = new RankUpdate(expression, newrank));
				}
				update.IDs.Add(id);
			}

			#region Nested type: RankUpdate

			private class RankUpdate
			{
				public readonly LiteralExpression Definition;
				public readonly Rank NewRank;
                public readonly IList<Expression> IDs = new List<Expression>();

                public RankUpdate(LiteralExpression definition, Rank newRank)
				{
					Definition = definition;
					NewRank = newRank;
				}
			}

			#endregion

			/// <summary>
			/// Grouping depends on how the Pair key compares the LiteralExpression and Rank values.
			/// </summary>
			private readonly IDictionary<RankKey, RankUpdate> _updates = new Dictionary<RankKey, RankUpdate>();
		}

		#endregion
	}
}
