/*
 * Converts story board settings kept in two older layouts, name-keyed rows of dbo.SystemConfig and
 * three string columns on dbo.Scope_Now, into one text value per ID, and queues an upsert into
 * dbo.BoardConfig for each. Modify checks which sources exist, chains both lazily, turns each old
 * record into a new value and hands it to the build as a numbered SQL batch. Each source's
 * existence check runs as soon as Modify starts, but its rows are read only while the loop
 * enumerates them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Setup.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Setup.Install.Special
{
	public class ConvertStoryBoardConfig
	{
		readonly object _connection;

		public ConvertStoryBoardConfig(object connection)
		{
			_connection = connection;
		}

		class NewStoryBoardConfig
		{
			public NewStoryBoardConfig(int id, string value)
			{
				this.ID = id;
				this.Value = value;
			}
			public int ID { get; private set; }
			public string Value { get; private set; }
		}

		class OldStoryBoardConfig
		{
			public OldStoryBoardConfig(int id, string pivotRelation, string wipLimits, string cycleRanges)
			{
				this.ID = id;
				this.PivotRelation = pivotRelation;
				this.WipLimits = wipLimits;
				this.CycleRanges = cycleRanges;
			}
			public int ID { get; private set; }
			public string WipLimits { get; private set; }
			public string PivotRelation { get; private set; }
			public string CycleRanges { get; private set; }
		}

		public void Modify(BuildDatabase dbbuild)
		{
			// Advanced once per config, so each queued batch gets a distinct, rising sequence
			// number.
			var i = 0;
			var oldConfigs = Concat(
				GetOldConfigsFromSystemConfig(dbbuild.DatabaseName),
				GetOldConfigsFromScopeAsset(dbbuild.DatabaseName));

			foreach (var newConfig in GenerateNewConfigs(oldConfigs))
			{
				AddBatch(dbbuild, ++i, newConfig);
			}
		}
		/// <summary>
		/// Yields every item of a and then every item of b, with no buffering; nothing is read
		/// until the caller enumerates.
		/// </summary>
		static IEnumerable<T> Concat<T>(IEnumerable<T> a, IEnumerable<T> b) { foreach (var item in a) yield return item; foreach (var item in b) yield return item; }

		static void AddBatch(BuildDatabase dbbuild, int i, NewStoryBoardConfig newConfig)
		{
			// The update changes an existing row; when it matched none, @@ROWCOUNT is 0 and the
			// row is inserted instead. The ID in the leading SQL comment only labels the batch,
			// while ID and Value are passed after the text for @1 and @2.
			var sb = string.Format(@"-- Convert BoardConfig record {0}
					update dbo.BoardConfig set Value=@2 where ID=@1
					if @@ROWCOUNT=0 begin
						insert dbo.BoardConfig(ID, Value) values(@1, @2)
					end
				", newConfig.ID);
			dbbuild.AddSqlBatch("data", "*ConvertBoardConfig", ++i, sb, newConfig.ID, newConfig.Value);
		}

		IEnumerable<OldStoryBoardConfig> GetOldConfigsFromSystemConfig(string database)
		{
			// When dbo.SystemConfig is absent, this source yields nothing and no select is run.
			if (!UpgradeFromSystemConfigNeeded(database))
			{
				return new EmptyCollection<OldStoryBoardConfig>();
			}

			// Each matching Name carries the scope ID between the prefix and the first '.', or
			// runs to its end. For 'StoryBoardList-Scope:1234.WipLimits' the prefix is 21
			// characters and the '.' is at 26, so SUBSTRING starts at 22 with length 25-21=4,
			// giving 1234. PIVOT then folds an ID's rows into one, and a setting with no row comes
			// back NULL.
			return FetchOldConfigs(database, @"select ID, PivotRelation, CycleRanges, WipLimits
				from (
					select 
						ID = cast(SUBSTRING(
								Name, 
								len('StoryBoardList-Scope:') + 1, 
								case when CHARINDEX('.', Name, 0)>0 then CHARINDEX('.', Name, 0)-1 else LEN(Name) end - LEN('StoryBoardList-Scope:')
							) as int),
						ColumnName = case 
							when Name like '%CycleRanges%' then 'CycleRanges'
							when Name like '%WipLimits%' then 'WipLimits'
							else 'PivotRelation'
							end,
						Value
					from dbo.SystemConfig
					where Name like 'StoryBoardList-Scope:%'
				) X
				PIVOT (max(Value) for ColumnName in (PivotRelation, CycleRanges, WipLimits)) as pvt");
		}

		bool UpgradeFromSystemConfigNeeded(string database)
		{
			return (bool)Database.ScalarSql(@"
				select cast(case when exists (
					select *
					from INFORMATION_SCHEMA.TABLES
					where TABLE_SCHEMA='dbo' and TABLE_NAME='SystemConfig'
				) then 1 else 0 end as bit)", database, _connection);
		}

		bool UpgradeFromScopeAssetNeeded(string database)
		{
			// True only when all three story board columns exist; any missing one leaves the count
			// below 3 and skips this source.
			return (bool)Database.ScalarSql(@"
				select cast(case when 3=COUNT(*) then 1 else 0 end as bit)
				from INFORMATION_SCHEMA.COLUMNS 
				where TABLE_SCHEMA='dbo' and TABLE_NAME='Scope_Now' 
					and COLUMN_NAME in ('StoryBoardPivotList', 'StoryBoardWipLimits', 'StoryBoardCycleRanges')", database, _connection);
		}

		IEnumerable<OldStoryBoardConfig> GetOldConfigsFromScopeAsset(string database)
		{
			if (!UpgradeFromScopeAssetNeeded(database))
			{
				return new EmptyCollection<OldStoryBoardConfig>();
			}

			// Left joins keep a scope whose string row is missing, with NULL for that setting;
			// scopes whose three columns are all NULL are left out.
			return FetchOldConfigs(database, @"
				Select 
					Scope_Now.ID ID, 
					PivotListString.Value PivotRelation, 
					WipLimitsString.Value WipLimits, 
					CycleRangesString.Value CycleRanges 
				from dbo.Scope_Now 
				left join dbo.String as PivotListString on Scope_Now.StoryBoardPivotList=PivotListString.ID 
				left join dbo.String as WipLimitsString on Scope_Now.StoryBoardWipLimits=WipLimitsString.ID 
				left join dbo.String as CycleRangesString on Scope_Now.StoryBoardCycleRanges=CycleRangesString.ID 
				where coalesce(StoryBoardPivotList, StoryBoardWipLimits, StoryBoardCycleRanges) is not null");
		}

		IEnumerable<OldStoryBoardConfig> FetchOldConfigs(string database, string sql)
		{
			// This is an iterator body, so the query runs on first enumeration, not at the call.
			// Field<string> turns DBNull into null, which GenerateNewConfig treats as an absent
			// setting.
			var table = Database.SelectSql(sql, database, _connection);
			foreach (DataRow row in table.Rows)
			{
				yield return new OldStoryBoardConfig(row.Field<int>("ID"), row.Field<string>("PivotRelation"), row.Field<string>("WipLimits"), row.Field<string>("CycleRanges"));
			}
		}

		IEnumerable<NewStoryBoardConfig> GenerateNewConfigs(IEnumerable<OldStoryBoardConfig> oldConfigs)
		{
			foreach (var c in oldConfigs)
			{
				yield return GenerateNewConfig(c);
			}
		}

		NewStoryBoardConfig GenerateNewConfig(OldStoryBoardConfig oldConfig)
		{
			// Only non-null settings add a section, so a record with none yields '{}'. Example:
			// PivotRelation 'Status' and CycleRanges 'Dev=Ready,Done' give {PivotRelation:
			// 'Status',CycleRanges: { 'Dev':{ start:'Ready', end:'Done' } }}.
			var sections = new List<string>();
			if (oldConfig.PivotRelation != null)
			{
				sections.Add(string.Format("PivotRelation: '{0}'", oldConfig.PivotRelation));
			}
			if (oldConfig.WipLimits != null)
			{
				sections.Add(string.Format("WipLimits: {{ {0} }}", FormatWipLimits(oldConfig.WipLimits)));
			}
			if (oldConfig.CycleRanges != null)
			{
				sections.Add(string.Format("CycleRanges: {{ {0} }}", FormatCycleRanges(oldConfig.CycleRanges)));
			}
			var value = "{" + sections.Join(",") + "}";

			return new NewStoryBoardConfig(oldConfig.ID, value);
		}

		string FormatCycleRanges(string cycleRangesText)
		{
			// Entries are 'name=start,end' separated by ';'. A piece without '=', such as the
			// empty one after a trailing ';', is skipped, and text after a second '=' or a second
			// ',' is ignored.
			var ranges = cycleRangesText.Split(';');
			var joined = new List<string>();
			foreach (var range in ranges)
			{
				var parts = range.Split('=');
				if (2 <= parts.Length)
				{
					var name = parts[0];
					parts = parts[1].Split(',');
					var start = parts[0];
					var end = parts[1];
					joined.Add(string.Format("'{0}':{{ start:'{1}', end:'{2}' }}", name, start, end));
				}
			}
			return joined.Join(",");
		}

		string FormatWipLimits(string wipLimitsText)
		{
			// Entries are 'name=limit' or 'name=limit=pivot' separated by ';', grouped here by
			// pivot.
			var byPivot = new Dictionary<string, List<string>>();
			foreach (var wip in wipLimitsText.Split(';'))
			{
				var parts = wip.Split('=');
				if (2 <= parts.Length)
				{
					var lim = parts[1];
					// An entry whose limit fails HasValue is dropped, so it never creates a pivot
					// group.
					if (lim.HasValue())
					{
						string name = parts[0];
						// Without a third part, the pivot is the name's text before ':'. Example:
						// 'Status:Dev=3;Status:Test=2' puts both under Status and yields 'Status':
						// { 'Status:Dev':3,'Status:Test':2 }, with the limits left unquoted.
						string pivot = 3 <= parts.Length ? parts[2] : name.Substring(0, name.IndexOf(':'));
						List<string> items;
						if (!byPivot.TryGetValue(pivot, out items))
						{
							byPivot.Add(pivot, items = new List<string>());
						}
						items.Add(string.Format("'{0}':{1}", name, lim));
					}
				}
			}

			var pivots = new List<string>();
			foreach (var p in byPivot)
			{
				pivots.Add(string.Format("'{0}': {{ {1} }}", p.Key, p.Value.Join(",")));
			}

			return pivots.Join(",");
		}
	}
}
