/*
 * Declares the loader contracts. TableInfo describes a table or view by name, schema and ad-hoc
 * visibility, and TableLoader adds progress events, loading, statistics and purging. IUpdate
 * supplies the SQL text for an update, along with a partition query.
 */
using System;
using System.Collections.Generic;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
	public interface IUpdate
	{
		string TableName { get; }
		string UpdateStatement();
		/// <summary>
		/// The false argument makes this an obsolete warning rather than an error, so callers still
		/// compile.
		/// </summary>
		[Obsolete("As of 8/24/2010, this method is no longer needed, and will be removed in the near future", false)]
		string[] PreUpdateIndexes();
		string PartitionQuery();
	}

	public interface IViewRegistry {
		IEnumerable<TableInfo> AllViews();
	}

	public interface TableInfo {
		string Name {get;}
		string Description {get;}
		TableSchema DesiredSchema {get;}
		bool ExcludedFromAdHoc { get; }
		TableType Type { get; }
		bool HiddenInAdHoc { get; }
	}

	public interface TableLoader : TableInfo
	{
		event Action<ProgressEventArgs> OnProgress;

		void UpdateAndLoad();
		void UpdateStats();
		long Purge(int retentionDays, bool isDryRun);
	}

	public enum TableType
	{
		Table,
		View
	}
}
