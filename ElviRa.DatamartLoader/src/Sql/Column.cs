/*
 * Describes one SQL Server column: its name, type, size, nullness, identity and primary-key
 * membership, plus descriptive and load-related settings. ToString renders the column as a
 * create-table fragment, and TableSchema joins these fragments into its version string, so any
 * change to that rendering changes every stored schema version. The subclasses only preset values:
 * NullableColumn turns on IsNullable, PKColumn marks key membership and uses the raw name as the
 * description, and TreeColumn derives an int key column from an identifier.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Sql
{
	public class Column
	{
		// Key column names shared by the bridge tables and the dimensions they reference.
		public const string MEMBER_KEY = "MemberKey";
		public const string REQUEST_KEY = "RequestKey";
		public const string ISSUE_KEY = "IssueKey";
		public const string SCHEME_KEY = "SchemeKey";
		public const string LIST_VALUE_KEY = "ListValueKey";
		public const string UPSTREAM_STORY_KEY = "UpstreamStoryKey";
		public const string DOWNSTREAM_STORY_KEY = "DownstreamStoryKey";
		public const string PRIMARY_WORKITEM_KEY = "PrimaryWorkitemKey";
		public const string WORKITEM_KEY = "WorkitemKey";
		public const string GOAL_KEY = "GoalKey";
		public const string PROJECT_KEY = "ProjectKey";
		public const string BUILD_RUN_KEY = "BuildRunKey";
		public const string DEFECT_KEY = "DefectKey";

		private string _description;
		
		public string Name { get; private set; }
		
		// If no description has yet been provided, generate one based on column name.
		public string Description
		{
			get { return _description ?? DefaultDescription;}
			set { _description = value; }
		}

		/// <summary>
		/// Names ending in "Key" are returned unchanged; any other name goes through Spaced().
		/// </summary>
		private string DefaultDescription
		{
			get
			{
				string columndescription = Name;
				if (!Name.EndsWith("Key"))
					columndescription = columndescription.Spaced();
				return columndescription;
			}
		}
		
		public string Explanation { get; set; }

		public SqlDbType Type { get; private set; }

		public int Size { get; private set; }

		public bool IsInPrimaryKey { get; set; }

		public Column(string name, SqlDbType type) : this(name, type, 0)
		{ }

		public Column(string name, SqlDbType type, int size)
		{
			Name = name;
			Type = type;
			Size = size;
		}

		public override string ToString()
		{
			// Produces e.g. "Title NVarChar(250) not null" for a non-null column of size 250, or
			// "Id Int not null identity (1, 1)" for an identity int; the type text is the
			// SqlDbType member name.
			return Name + " " + Type + DataSize() + " " + Nullness() + Identity();
		}

		private string DataSize()
		{
			// A zero or negative size adds no suffix, and int.MaxValue is rendered as (max).
			if (Size <= 0) return "";

			if (Size == int.MaxValue) return "(max)";

			return "(" + Size + ")";
		}

		public bool IsNullable { get; set; }

		protected string Nullness()
		{
			return IsNullable ? "null" : "not null";
		}

		public bool IsIdentity { get; set; }

		private string Identity()
		{
			return IsIdentity ? " identity (1, 1)" : "";
		}

		public bool ExcludedFromAdHoc { get; set; }

		public int HideInAdHoc { get; set; }

		public string Definition { get; set; }

		public string ColumnType { get; set; }

		public bool IsNative { get; set; }

		/// <summary>
		/// TableSchemaManagerBase.AddColumns calls this with the table's full name and this
		/// column's name; it returns backfill SQL, or null to skip backfilling.
		/// </summary>
		public Func<string, string, string> BackfillSqlProvider { get; set; }
	}

	public class NullableColumn : Column
	{
		public NullableColumn(string name, SqlDbType type) : base(name, type) {IsNullable = true;}

		public NullableColumn(string name, SqlDbType type, int size) : base(name, type, size) { IsNullable = true; }
	}

	public class PKColumn : Column
	{
		public PKColumn(string name, SqlDbType type) : base(name, type) { IsInPrimaryKey = true; Description = name;  }

		public PKColumn(string name, SqlDbType type, int size) : base(name, type, size) { IsInPrimaryKey = true; Description = name; }
	}

	public class TreeColumn : Column
	{
		public readonly string Identifier;

		/// <summary>
		/// For example, the identifier "Scope" yields a non-null Int column named "ScopeKey".
		/// </summary>
		public TreeColumn(string treeIdentifier) : base(treeIdentifier + "Key", SqlDbType.Int)
		{
			Identifier = treeIdentifier;
		}
	}
}
