/*
 * Builds a closure table for a parent-child hierarchy, storing one row with the distance for each
 * ancestor-descendant pair in the dimension named by the TreeSpecification. UpdateAndLoad runs one
 * SQL batch that clears the table, seeds each node as its own ancestor at distance 0, and then
 * joins paths row by row with a cursor. Initialize must run first so the table exists.
 */
using System;
using log4net;
using Ninject;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Sql;
using System.Data;
using System.Diagnostics;

namespace ElviRa.Morpheus.Loaders
{
	public class TreeLoader : TableLoader, TableInfo
	{
		private readonly Connection _loadToConnection;
		private readonly TreeSpecification _treeSpec;
		private readonly Table OutputTable;

		public TreeLoader(Connection loadToConnection, TreeSpecification treeSpec)
		{
			_loadToConnection = loadToConnection;
			_treeSpec = treeSpec;
			// The table handle is fixed at construction from the spec's tree table name.
			OutputTable = _loadToConnection.Table(Name);
		}

		private TableSchema Schema
		{
			get
			{
				return new TableSchema
				{
					new PKColumn("AncestorKey", SqlDbType.Int)
					{
						Explanation = _treeSpec.AncestorExplanation,
						Description = "ParentKey"
					},
					new PKColumn("DescendantKey", SqlDbType.Int)
					{
						Explanation = _treeSpec.DescendantExplanation,
						Description= "ChildKey"
					},
					new Column("Distance", SqlDbType.Int)
					{
						Explanation = "Number of nodes between parent and child",
						Description = "Depth"
					},
				};
			}
		}

		public string Description
		{
			get { return _treeSpec.Description; }
		}
		public event Action<ProgressEventArgs> OnProgress;

		public string Name
		{
			get { return _treeSpec.TreeTableName; }
		}

		public void Initialize()
		{
			TableSchema desiredSchema = DesiredSchema;
			TableSchemaManager actualSchema = OutputTable.GetSchemaManager();
			// Any version mismatch drops and recreates the table, so stored rows are lost.
			if (actualSchema.Version != desiredSchema.Version)
			{
				if (actualSchema.Exists())
					actualSchema.Drop();
				actualSchema.Create(desiredSchema);
			}
		}

		public TableSchema DesiredSchema
		{
			get { return Schema; }
		}

		public bool ExcludedFromAdHoc
		{
			get { return true; }
		}

		public bool HiddenInAdHoc
		{
			get{ return _treeSpec.Hidden; }
		}

		public TableType Type
		{
			get { return TableType.Table; }
		}

		public long RecordCount
		{
			get { return OutputTable.AllRecords.Count(); }
		}

		public void UpdateAndLoad()
		{
			Log.Info(Name);

			// For each row where child and parent are both non-negative, every ancestor of the
			// parent is linked to every descendant of the child at their summed distance plus 1.
			// With rows A under root and B under A, the seed rows plus (root,A,1), (A,B,1) and
			// (root,B,2) result in either row order.
			string loadCommand = string.Format(@"
				declare @childid int,@parentid int

				delete {0}

				insert into {0}([AncestorKey],[DescendantKey],[Distance])
				select distinct {2},{2},0 from {1} where {2} >= 0

				declare C cursor local fast_forward for
					select {2},{3} from {1}

				open C
				while 1=1 begin
					fetch next from C into @childid,@parentid
					if @@FETCH_STATUS<>0 break
				
					if @childid >= 0 and isnull(@parentid,-1) >= 0
						insert into {0}(AncestorKey,DescendantKey,Distance)
						select L1.[AncestorKey],L2.[DescendantKey],L1.[Distance]+L2.[Distance]+1
						from {0} L1,{0} L2
						where L1.[DescendantKey]=@parentid and L2.[AncestorKey]=@childid
				end
				close C; deallocate C
			", Name, _treeSpec.DimensionTableName, _treeSpec.ChildColumnName, _treeSpec.ParentColumnName);

			Log.Debug(loadCommand);

			var timer = new Stopwatch();
			timer.Start();
			_loadToConnection.Execute(loadCommand);

			// RecordCount runs a count query on each read, so this line and the progress call each
			// query the table.
			Log.InfoFormat("\tInserted {0} records in {1}", RecordCount, timer.Elapsed);

			if (OnProgress != null)
			{
				OnProgress(new ProgressEventArgs(Name, RecordCount));
			}
		}

		public void UpdateStats()
		{
			Log.InfoFormat("\tBegin Statistics Update");

			string updateCommand = string.Format("UPDATE STATISTICS {0}", OutputTable.FullName);

			Log.Debug(updateCommand);

			var timer = new Stopwatch();
			timer.Start();
			_loadToConnection.Execute(updateCommand);

			Log.InfoFormat("\tSuccessfully Updated Statistics in {0}", timer.Elapsed);
		}

		public long Purge(int retentionDays, bool isDryRun)
		{
			// Tree tables are never purged, so this always reports 0.
			return 0;
		}

		public void SetPrimaryKey()
		{
			OutputTable.GetSchemaManager().SetPrimaryKey(DesiredSchema);
		}

		protected ILog Log { get; private set; }

		[Inject]
		public void SetLogger(ILog log)
		{
			Log = log;
		}
	}
}
