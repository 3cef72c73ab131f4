/*
 * Builds the NumberPattern config table, which maps each asset type to a numbering format string.
 * The constructor reads the Methodology setting from the enterprise SystemConfig once and falls
 * back to XP when it is missing. GetData starts from a fixed default list and overwrites the
 * entries named in that methodology's change set. It then hands the array to the base loader as a
 * data reader for the two-column schema keyed on AssetType.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
	public static class Config
	{
		#region Nested type: NumberPattern
		public class NumberPattern : TableLoaderBase
		{
			public class NumberPatternValues
			{
				public string AssetType { get; set; }
				public string Pattern { get; set; }
			}

			public NumberPattern(
				DatamartConnection loadToConnection,
				EnterpriseConnection enterprise)
				: base(loadToConnection)
			{
				// IsNullOrEmpty below covers both a null and an empty result, so _terminology
				// always holds a non-empty name after construction.
				_terminology = enterprise.GetValue<string>("select Value from SystemConfig where Name='Methodology'");
				if (string.IsNullOrEmpty(_terminology))
				{
					// With XP, Story becomes S-{0:D5} and Theme TH-{0:D5}, instead of the defaults
					// B-{0:D5} and FG-{0:D5}.
					_terminology = "XP";
				}
			}

			/// <summary>
			/// AssetType is the primary key. The 18 default asset types are distinct and overrides
			/// only replace patterns, so no key repeats.
			/// </summary>
			static readonly TableSchema Schema = new TableSchema
			                                     	{
			                                     		new PKColumn("AssetType", SqlDbType.VarChar, 100),
			                                     		new Column("Pattern", SqlDbType.VarChar, 50),
			                                     	};

			readonly string _terminology;

			/// <summary>
			/// Keys are compared case-sensitively by the default comparer, so a setting of xp gets
			/// no overrides.
			/// </summary>
			static readonly Dictionary<string,NumberPatternValues[]> TerminologyChanges = new Dictionary<string, NumberPatternValues[]>()
			{
				{"XP", new NumberPatternValues[] {
				         new NumberPatternValues() { AssetType = "Story", Pattern = "S-{0:D5}"},
				         new NumberPatternValues() { AssetType = "Theme", Pattern = "TH-{0:D5}"}}},
				{"AgileUP", new NumberPatternValues[] {
				                	new NumberPatternValues() { AssetType = "Story", Pattern = "R-{0:D5}"}} },
				{"DSDM", new NumberPatternValues[] {
				                	new NumberPatternValues() { AssetType = "Story", Pattern = "R-{0:D5}"}} }
			};

			public override TableSchema DesiredSchema
			{
				get { return Schema; }
			}

			protected override IDataReader GetData()
			{
				// Uses the terminology captured in the constructor, so the setting is not queried
				// again when data is read.
				return GetData(_terminology).AsDataReader();
			}

			public static NumberPatternValues[] GetData(string terminology)
			{
				// A new array is built on every call, so the overrides below change only this
				// call's copy and never a shared list.
				var default_values = new[]
				                     	{
				                     		new NumberPatternValues() { AssetType = "Story", Pattern = "B-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Defect", Pattern = "D-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Epic", Pattern = "E-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "TestSet", Pattern = "TS-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Theme", Pattern = "FG-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Goal", Pattern = "G-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Request", Pattern = "R-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Issue", Pattern = "I-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Task", Pattern = "TK-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "Test", Pattern = "AT-{0:D5}" },
				                     		new NumberPatternValues() { AssetType = "RegressionPlan", Pattern = "RP-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "RegressionSuite", Pattern = "RS-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "Environment", Pattern = "ENV-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "RegressionTest", Pattern = "RT-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "StrategicTheme", Pattern = "ST-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "OkrSession", Pattern = "SE-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "OkrObjective", Pattern = "O-{0:D5}"},
				                     		new NumberPatternValues() { AssetType = "KeyResult", Pattern = "KR-{0:D5}"}
				                     	};

				// Any methodology other than XP, AgileUP or DSDM returns the defaults unchanged. A
				// null terminology throws from ContainsKey.
				if (!TerminologyChanges.ContainsKey(terminology))
				{
					return default_values;
				}

				// For AgileUP, Story changes from B-{0:D5} to R-{0:D5}, so Story and Request both
				// format 42 as R-00042.
				foreach (NumberPatternValues change in TerminologyChanges[terminology])
				{
					// First throws InvalidOperationException if an override names an asset type
					// absent from the defaults.
					default_values.First(a => a.AssetType == change.AssetType).Pattern = change.Pattern;
				}
				return default_values;
			}
		}
		#endregion
	}
}
