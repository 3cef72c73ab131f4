/*
 * Runs a group of SQL batches as one install phase and orders them by the objects they reference.
 * Batches added with a name are recorded by that name. During Execute, all steps are sorted by
 * file and line, then each batch's text is scanned for identifiers matching recorded names, and a
 * dependency is added for each match. Executing a batch first runs the batches it depends on. Each
 * batch runs at most once and is skipped when its descriptor is already in the installer's
 * ExistingObjects. DatabasePrePhase runs its batches and then refills ExistingObjects from the
 * database.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Collections;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Setup.Install;

namespace Setup.Actions
{
	class DatabasePhase : InstallSequence
	{
		private Hashtable DDLBatches;
		private string _phasename;

		public DatabasePhase(string name)
		{
			_phasename = name;
		}

		/// <summary>
		/// Matches either a run of word characters or a bracketed name. For example,
		/// "[dbo].[Orders]" gives "[dbo]" and "[Orders]", and "dbo.Orders" gives "dbo" and
		/// "Orders".
		/// </summary>
		private static Regex _rxIdentifier = new Regex(@"\b\w+|\[[^\]]+\]",	RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);

		public void Add(SqlBatch batch, string type, string name, string schemaName)
		{
			Add(batch);
			if (DDLBatches == null)
				DDLBatches = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			// Names are compared case-insensitively, so defining "Orders" and "orders" in two
			// batches throws. The error reports the file and line of both definitions.
			if (DDLBatches.ContainsKey(name))
			{
				SqlBatch old = (SqlBatch)DDLBatches[name];
				throw new ApplicationException(String.Format("Object named '{0}' defined multiple times\r\n  at {1} ({2})\r\n  and {3} ({4})", name, old.Filename, old.LineNumber, batch.Filename, batch.LineNumber));
			}
			else
				DDLBatches.Add(name, batch);
			batch.Meta = new Database.Descriptor(type, name, schemaName);
		}

		public override void Execute(ProgressMonitor monitor)
		{
			// Sorting uses SqlBatch.CompareTo, so independent batches run in file order and then
			// line order.
			_steps.Sort();
			if (DDLBatches != null)
				foreach (SqlBatch sql in _steps)
				{
					foreach (Match m in _rxIdentifier.Matches(sql.Sql))
					{
						// Brackets are stripped so that "[Orders]" looks up "Orders". Every
						// matched word is tried, keywords included, and only recorded names create
						// a dependency. DependsOn drops a batch's reference to itself.
						String s = m.Value.Trim('[', ']');
						SqlBatch dep = (SqlBatch)DDLBatches[s];
						if (dep != null)
							sql.DependsOn(dep);
					}
				}
			base.Execute(monitor);
		}

		public override string Description
		{
			get { return "Database Phase: " + _phasename; }
		}
	}

	class DatabasePrePhase : DatabasePhase
	{
		protected IDatabaseInstaller _installer;

		public DatabasePrePhase(IDatabaseInstaller installer, string name)
			: base(name)
		{
			_installer = installer;
		}

		public override void Execute(ProgressMonitor monitor)
		{
			// The snapshot is taken after this phase's own batches have run, so it includes any
			// objects they created.
			base.Execute(monitor);
			Database.Descriptor[] names = Database.GetObjectNames(_installer.Connection);
			// Each descriptor is both key and value. Two descriptors that the Hashtable treats as
			// equal raise an ArgumentException, which is rethrown naming the descriptor.
			_installer.ExistingObjects = new Hashtable(names.Length);
			foreach (Database.Descriptor desc in names)
				try
				{
					_installer.ExistingObjects.Add(desc, desc);
				}
				catch (ArgumentException exception)
				{
					throw new ArgumentException("Duplicate database object " + desc, exception);
				}
		}
	}

	class SqlBatch : InstallSql, IComparable
	{
		public string Filename;
		public int LineNumber;
		private ArrayList _dependson;
		private bool _done;
		public Database.Descriptor Meta;
        private IDatabaseInstaller _installer;


		public string Sql
		{
			get { return _sql; }
		}

		public SqlBatch(string filename, int linenumber, string sql, IDatabaseInstaller installer)
			: base(sql, installer.Connection, null)
		{
			Filename = filename;
			LineNumber = linenumber;
            _installer = installer;
		}

		/// <summary>
		/// Each batch is one progress step. This matches the single StepForward used when the batch
		/// is skipped.
		/// </summary>
		public override int StepCount
		{
			get { return 1; }
		}

		public void DependsOn(SqlBatch required)
		{
			if ((required == null) || (required == this))
				return;
			if (_dependson == null)
				_dependson = new ArrayList();
			// Repeated references to the same batch are recorded only once.
			if (!_dependson.Contains(required))
				_dependson.Add(required);
		}

		public int CompareTo(Object obj)
		{
			SqlBatch other = (SqlBatch)obj;
			int ret = String.Compare(Filename, other.Filename, true);
			if (ret != 0)
				return ret;
			return LineNumber - other.LineNumber;
		}

		public override void Execute(ProgressMonitor monitor)
		{
			if (_done)
				return;
			// The flag is set before the dependencies run. A batch that two others depend on
			// therefore runs once, and a cycle of references stops instead of recursing forever.
			_done = true;
			if ((Meta != null) && (_installer.ExistingObjects != null) && _installer.ExistingObjects.ContainsKey(Meta))
			{
				monitor.StepForward();
				return;
			}
			if (_dependson != null)
				foreach (SqlBatch step in _dependson)
					step.Execute(monitor);
			try
			{
				base.Execute(monitor);
			}
			catch (ApplicationException ex)
			{
				// An error whose message is the batch's SQL text and that wraps a SqlException is
				// replaced. The new message holds FirstLineOf the SQL plus the file and line, and
				// keeps the same inner SqlException.
				if ((ex.Message == _sql) && (ex.InnerException is SqlException))
					throw new ApplicationException(String.Format("{0}\r\n    (File {1}, Line {2})", FirstLineOf(_sql), Filename, LineNumber), ex.InnerException);
				throw;
			}
		}

		public override void Commit(ProgressMonitor monitor)
		{
			// Do nothing
		}
	}
}
