/*
 * Builds the table that records which assets a statement touched, and wires UPDATE output clauses
 * to fill it. DeclareTrackedTable picks the table kind from MetaConfiguration.TrackedTableStyle.
 * Temp tables and table variables get four columns defined inline, while the user-defined table
 * type variant relies on the declared type "dbo.__tracked_assets". OutputIntoOne and OutputIntoTwo
 * write an id and type pair into the first or second column pair.
 */
using System;
using ElviRa.Relational;
using Target = ElviRa.Relational.Target;
using Expression = ElviRa.Relational.Expression;
using System.Data;

namespace ElviRa.Meta {
	static class AssetMaintainHistory {
		public static TempTableBase DeclareTrackedTable(string alias) {
			switch(MetaConfiguration.TrackedTableStyle) {
				case MetaConfiguration.KeySetStyles.TempTable: return DeclareTrackedTempTable(alias);
				case MetaConfiguration.KeySetStyles.TableVariable: return DeclareTrackedTableVariable(alias);
				case MetaConfiguration.KeySetStyles.Udtt: return DeclareTrackedUdttVariable(alias);
			}
			// Any style not matched above falls back to a temp table.
			return DeclareTrackedTempTable(alias);
		}

		static TempTableBase DeclareTrackedUdttVariable(string alias) {
			return new UserDefinedTableVariable(alias, "dbo.__tracked_assets");
		}

		static TempTableBase DeclareTrackedTempTable(string alias) {
			return DefineTrackedColumns(new TempTable(alias));
		}

		static TempTableBase DeclareTrackedTableVariable(string alias) {
			return DefineTrackedColumns(new TableVariable(alias));
		}

		/// <summary>
		/// These column names must match those written by OutputIntoOne and OutputIntoTwo.
		/// </summary>
		static InlineDefinedTable DefineTrackedColumns(InlineDefinedTable table) {
			table.DefineColumn("ID1", DbType.Int32);
			table.DefineColumn("AssetType1", DbType.AnsiStringFixedLength).SetOrdinal();
			table.DefineColumn("ID2", DbType.Int32);
			table.DefineColumn("AssetType2", DbType.AnsiStringFixedLength).SetOrdinal();
			return table;
		}

		public static UpdateStatement Update(string tableName, Target outputTarget) {
			UpdateStatement updatestat = new UpdateStatement(tableName, outputTarget);
			// The updated row's inserted ID and AssetType fill the first tracked pair.
			OutputIntoOne(updatestat.OutputClause, updatestat.OutputClause.Inserted("ID"), updatestat.OutputClause.Inserted("AssetType"));
			return updatestat;
		}
		public static void OutputIntoOne(OutputClause output, Expression id, Expression assetType) {
			output.Output("ID1", id);
			output.Output("AssetType1", assetType);
		}
		public static void OutputIntoTwo(OutputClause output, Expression id, Expression assetType) {
			output.Output("ID2", id);
			output.Output("AssetType2", assetType);
		}
	}
}
