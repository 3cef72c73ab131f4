/*
 * Base for loaders that each rebuild one datamart table. UpdateAndLoad brings the schema up to the
 * desired version, deletes the rows chosen by RecordsToDelete, and imports the reader from
 * GetData. It then sets the primary key and hands foreign keys to the injected Foreigner.
 * Subclasses supply DesiredSchema and override GetData, GetForeignKeys or RecordsToDelete as
 * needed. The options, logger and Foreigner arrive by Ninject method injection and must be set
 * before the steps that use them. Purge trims old rows by DateKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using log4net;
using Ninject;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
	public abstract class TableLoaderBase : TableLoader, TableInfo
	{
		protected readonly DatamartConnection LoadToConnection;
		private Table _outputTable;
		private readonly DateTime _beginTime;
		private Foreigner _foreigner;
		private string _description;
		private Options _options;

		public abstract TableSchema DesiredSchema { get; }

		protected TableLoaderBase(DatamartConnection loadToConnection, string description) : this(loadToConnection)
		{
			_description = description;
		}

		protected TableLoaderBase(DatamartConnection loadToConnection)
		{
			LoadToConnection = loadToConnection;
			_beginTime = DateTime.Now;
		}

		protected Table OutputTable
		{
			// Looked up once and cached, so OutputTableName must not change after first use.
			get { return _outputTable ?? (_outputTable = LoadToConnection.Table(OutputTableName)); }
		}

		public virtual string Description
		{
			get { return _description ?? GetType().Name; }
			set { _description = value; }
		}

		public virtual string Name
		{
			get { return OutputTableName; }
		}

		public virtual string OutputTableName
		{
			// Defaults to the class name without its namespace, with nested classes joined by a
			// dot, e.g. Outer+Inner gives Outer.Inner.
			get { return GetType().GetFriendlyName(); }
		}

		[Inject]
		public void SetOptions(Options options)
		{
			_options = options;
		}

		public void UpdateSchema()
		{
			TableSchema desiredSchema = DesiredSchema;
			TableSchemaManager schemaManager = OutputTable.GetSchemaManager();
			// Nothing happens when the stored version already matches.
			if (schemaManager.Version != desiredSchema.Version)
			{
				var timer = new Stopwatch();
				timer.Start();
				if (schemaManager.Exists())
				{
					// Altering in place needs both the subclass opt-in and Incremental mode. A
					// null change set falls through to drop and recreate.
					if (SupportsIncrementalSchemaChanges && _options.Mode == Options.Modes.Incremental)
					{
						SchemaChanges changes = desiredSchema.GetSchemaChanges(schemaManager.Version);
						if (changes != null)
						{
							// Columns are dropped before new ones are added, and the version is
							// written only after both steps.
							if (changes.RemovedColumns != null)
							{
								schemaManager.DropColumns(changes.RemovedColumns);
								Log.InfoFormat("\tDropped {0} column(s) in {1}", changes.RemovedColumns.Count, timer.Elapsed);
							}
							if (changes.AddedColumns != null)
							{
								schemaManager.AddColumns(changes.AddedColumns);
								Log.InfoFormat("\tAdded {0} column(s) in {1}", changes.AddedColumns.Count, timer.Elapsed);
							}
							schemaManager.Version = desiredSchema.Version;
							return;
						}
					}
					schemaManager.Drop();
				}
				schemaManager.Create(desiredSchema);
				Log.InfoFormat("\tUpdated schema in {0}", timer.Elapsed);
			}
		}

		protected virtual bool SupportsIncrementalSchemaChanges
		{
			get { return false; }
		}

		public event Action<ProgressEventArgs> OnProgress;

		public void UpdateAndLoad()
		{
			Log.InfoFormat("Begin Loading {0} ({1})", OutputTableName, Description);

			UpdateSchema();
			var timer = new Stopwatch();
			timer.Start();

			// A result of -1 is logged as all rows deleted.
			long rowsDeleted = RecordsToDelete.Delete();
			Log.InfoFormat("\tDeleted {0} records in {1}", rowsDeleted == -1 ? "all" : rowsDeleted.ToString(), timer.Elapsed);
			timer.Reset();

			timer.Start();
			LoadData();
			Log.InfoFormat("\tInserted {0} records in {1}", RecordCount, timer.Elapsed);

			// Keys are applied only after the data is in. Registering foreign keys needs the
			// Foreigner from SetForeigner.
			SetPrimaryKey();
			RegisterForeignKeys();
			OnLoaded();

			Log.InfoFormat("Successfully loaded {0}", OutputTableName);
		}

		public void UpdateStats()
		{
			Log.InfoFormat("Begin Statistics Update for {0}", OutputTableName);

			string updateCommand = string.Format("UPDATE STATISTICS {0}", OutputTableName);

			Log.Debug(updateCommand);

			var timer = new Stopwatch();
			timer.Start();
			LoadToConnection.Execute(updateCommand);

			Log.InfoFormat("Successfully Updated Statistics in {0}", timer.Elapsed);
		}

		public virtual long Purge(int retentionDays, bool isDryRun)
		{
			return ExecutePurge(isDryRun, () =>
			{
				// Tables without a DateKey column, or without any DateKey values, are left alone
				// and report 0.
				if (!TableHasDateKeyColumn()) return 0L;

				int? cutoffDateKey = GetCutoffDateKey(retentionDays);
				if (!cutoffDateKey.HasValue) return 0L;

				Records recordsToPurge = OutputTable.Where("DateKey < ?", cutoffDateKey);
				if (isDryRun)
				{
					long countOfPurgableRecords = recordsToPurge.Count();
					this.Log.InfoFormat("\t[Dry Run] Would purge {0} records from {1}", countOfPurgableRecords, OutputTableName);
					return countOfPurgableRecords;
				}

				int rowsPurged = recordsToPurge.Delete();
				this.Log.InfoFormat("\tPurged {0} records from {1}", rowsPurged, OutputTableName);
				return rowsPurged;
			});
		}

		protected long ExecutePurge(bool isDryRun, Func<long> purge)
		{
			try
			{
				return purge();
			}
			catch (Exception ex)
			{
				// A failed dry run is logged as a warning and reports 0, so a preview does not
				// stop the caller. A real purge logs the failure and rethrows.
				if (isDryRun)
				{
					Log.Warn($"[Dry Run] Failed to preview purge for table {OutputTableName}", ex);
					return 0;
				}

				Log.Error($"Failed to purge table {OutputTableName}", ex);
				throw;
			}
		}

		private bool TableHasDateKeyColumn()
		{
			// Compares against schema and table name joined by a dot, so OutputTableName must be
			// in schema.table form to match.
			return 0 < LoadToConnection.GetValue<int>("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA + '.' + TABLE_NAME = ? AND COLUMN_NAME = 'DateKey'", OutputTableName);
		}

		private int? GetCutoffDateKey(int retentionDays)
		{
			// Keeps the retentionDays most recent distinct DateKey values present in the table.
			// With keys 1 to 10 and retentionDays 3, the cutoff is 8 and keys 1 to 7 are purged.
			// An empty table gives null.
			string query = $"SELECT MIN(DateKey) FROM (SELECT DISTINCT TOP (?) DateKey FROM {OutputTableName} ORDER BY DateKey DESC) AS RetainedDateKeys";
			return LoadToConnection.GetValue<int?>(query, retentionDays);
		}

		public TableType Type
		{
			get { return TableType.Table; }
		}

		private void SetPrimaryKey()
		{
			var timer = new Stopwatch();
			timer.Start();
			OutputTable.GetSchemaManager().SetPrimaryKey(DesiredSchema);
			Log.InfoFormat("\tSet Primary Key in {0}", timer.Elapsed);
		}

		private void RegisterForeignKeys()
		{
			var timer = new Stopwatch();
			timer.Start();
			foreach (ForeignKeySpecification foreignKey in GetForeignKeys())
			{
				_foreigner.RegisterForeignKey(foreignKey);
			}
			Log.InfoFormat("\tRegistered Foreign Keys in {0}", timer.Elapsed);
		}

		protected void RaiseOnProgress(object sender, SqlRowsCopiedEventArgs e)
		{
			if (OnProgress != null)
			{
				// Relays bulk-copy progress as a running row count tagged with the table name.
				OnProgress(new ProgressEventArgs(OutputTableName, e.RowsCopied));
			}
		}

		protected virtual void LoadData()
		{
			OutputTable.SetLogger(Log);
			// The reader is disposed after the import, and Import's return value becomes
			// RecordCount.
			using (IDataReader source = GetData())
			{
				RecordCount = OutputTable.Import(source, RaiseOnProgress);
			}
		}

		protected virtual IDataReader GetData()
		{
			return null;
		}

		protected virtual void OnLoaded()
		{
		}

		protected virtual IDeletableRecords RecordsToDelete
		{
			// By default every row is removed before each load; override this to keep rows between
			// loads.
			get { return OutputTable.AllRecords; }
		}

		public long RecordCount { get; protected set; }

		public TimeSpan ElapsedTime
		{
			// Measured from construction, not from the start of UpdateAndLoad.
			get { return DateTime.Now - _beginTime; }
		}

		protected ILog Log { get; private set; }

		[Inject]
		public void SetLogger(ILog log)
		{
			Log = log;
		}

		[Inject]
		public void SetForeigner(Foreigner foreigner)
		{
			_foreigner = foreigner;
		}

		protected void InsertRecord(IEnumerable<KeyValuePair<string, object>> record)
		{
			if (record != null)
			{
				try
				{
					OutputTable.Insert(record);
				}
				catch (SqlException exception)
				{
					// SQL Server error 515 is an insert of NULL into a NOT NULL column. It is
					// rewrapped with a clearer message; other errors are rethrown unchanged.
					if (exception.Number == 515)
						throw new InvalidOperationException("Missing a value on a non-nullable field.", exception);
					throw;
				}
			}
		}

		public virtual IEnumerable<ForeignKeySpecification> GetForeignKeys()
		{
			yield break;
		}

		protected void ExcludeFromAdHoc()
		{
			ExcludedFromAdHoc = true;
		}

		public virtual bool ExcludedFromAdHoc { get; private set; }

		protected void HideFromAdHoc()
		{
			HiddenInAdHoc = true;
		}

		public virtual bool HiddenInAdHoc { get; private set; }
	}
}
