using System;
using System.Collections;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using ElviRa.Setup.Install;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace Setup.Actions
{
	// Setup.exe's own DatabasePhase, DatabasePrePhase, SqlBatch and IDatabaseInstaller, over the
	// ElviRa.Setup install engine (sealed Execute, _Execute overrides, SQL parameters); the
	// datamart loader's installer has its own in DatabasePhase.cs and IDatabaseInstaller.cs.

	/// <summary>
	/// Gives the batches of a database build a shared set of existing objects and the connection.
	/// </summary>
	public interface IDatabaseInstaller
	{
		Hashtable ExistingObjects { get; set; }

		object Connection { get; }
	}

	/// <summary>
	/// Collects the SQL batches of one named phase and, before running them, links each batch to
	/// the batches that define objects it mentions, so definitions run before their users.
	/// </summary>
	class DatabasePhase : InstallSequence
	{
		private Hashtable DDLBatches;
		private readonly string _phasename;

		public DatabasePhase(string name)
		{
			_phasename = name;
		}

		/// <summary>
		/// Matches bare words and bracketed names; brackets are trimmed before lookup, so "[Foo]"
		/// and "Foo" find the same batch.
		/// </summary>
		private static readonly Regex _rxIdentifier = new Regex(@"\b\w+|\[[^\]]+\]", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Registers a batch that defines a database object. Names are unique per phase, ignoring
		/// case; a second definition throws and names both file locations.
		/// </summary>
		public void Add(SqlBatch batch, string type, string name, string schemaName)
		{
			Add(batch);
			if (DDLBatches == null)
				DDLBatches = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			if (DDLBatches.ContainsKey(name))
			{
				SqlBatch old = (SqlBatch)DDLBatches[name];
				throw new ApplicationException(String.Format("Object named '{0}' defined multiple times\r\n  at {1} ({2})\r\n  and {3} ({4})", name, old.Filename, old.LineNumber, batch.Filename, batch.LineNumber));
			}
			DDLBatches.Add(name, batch);
			// Meta is what SqlBatch.Execute checks against the installer's existing objects to
			// skip this batch.
			batch.Meta = new Database.Descriptor(type, name, schemaName);
		}

		protected override void _Execute(ProgressMonitor monitor)
		{
			// Sorting by file and line gives a stable base order; dependencies found below can
			// still pull a later batch forward.
			_steps.Sort();
			if (DDLBatches != null)
				foreach (SqlBatch sql in _steps)
					foreach (Match m in _rxIdentifier.Matches(sql.Sql))
						sql.DependsOn((SqlBatch)DDLBatches[m.Value.Trim('[', ']')]);
			base._Execute(monitor);
		}

		public override string Description
		{
			get { return "Database Phase: " + _phasename; }
		}
	}

	/// <summary>
	/// Runs its batches first, then reads the object names now in the database so later phases can
	/// skip what already exists.
	/// </summary>
	class DatabasePrePhase : DatabasePhase
	{
		protected IDatabaseInstaller _installer;

		public DatabasePrePhase(IDatabaseInstaller installer, string name)
			: base(name)
		{
			_installer = installer;
		}

		protected override void _Execute(ProgressMonitor monitor)
		{
			base._Execute(monitor);
			Database.Descriptor[] names = Database.GetObjectNames(_installer.Connection);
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

	/// <summary>
	/// One SQL batch from a script file, with its parameters (@1, @2, ...), ordered by file name
	/// (case-insensitive) then line number.
	/// </summary>
	class SqlBatch : InstallSql, IComparable
	{
		public readonly string Filename;
		public readonly int LineNumber;
		private ArrayList _dependson;
		private bool _done;
		public Database.Descriptor Meta;
		private readonly IDatabaseInstaller _installer;

		public string Sql
		{
			get { return _sql; }
		}

		public SqlBatch(string filename, int linenumber, string sql, object[] parameters, IDatabaseInstaller installer)
			: base(sql, null, null, parameters, installer.Connection, null)
		{
			Filename = filename;
			LineNumber = linenumber;
			_installer = installer;
		}

		public override int StepCount
		{
			get { return 1; }
		}

		public void DependsOn(SqlBatch required)
		{
			if (required == null || required == this)
				return;
			if (_dependson == null)
				_dependson = new ArrayList();
			if (!_dependson.Contains(required))
				_dependson.Add(required);
		}

		public int CompareTo(object obj)
		{
			SqlBatch other = (SqlBatch)obj;
			int ret = String.Compare(Filename, other.Filename, StringComparison.OrdinalIgnoreCase);
			return ret != 0 ? ret : LineNumber - other.LineNumber;
		}

		/// <summary>
		/// Runs dependencies first, recursively. _done is set before they run, so a cycle ends
		/// instead of recursing forever, and each batch runs at most once. An object that already
		/// exists is skipped, still advancing progress by its one step.
		/// </summary>
		public override void Execute(ProgressMonitor monitor)
		{
			if (_done)
				return;
			_done = true;
			if (Meta != null && _installer.ExistingObjects != null && _installer.ExistingObjects.ContainsKey(Meta))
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
				// Only the wrapper whose message is the raw SQL is rewritten, to show the first
				// line with file and line; other errors pass through unchanged.
				if (ex.Message == _sql && ex.InnerException is SqlException)
					throw new ApplicationException(String.Format("{0}\r\n    (File {1}, Line {2})", FirstLineOf(_sql), Filename, LineNumber), ex.InnerException);
				throw;
			}
		}

		public override void Commit(ProgressMonitor monitor)
		{
			// Nothing to commit: the build's transaction is committed as a whole.
		}
	}
}
