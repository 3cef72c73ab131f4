/*
 * Exposes SQL scripts embedded in the assembly as ParameterizedSql values, used for schema upkeep
 * and calculated-column steps of a load. Each property or method loads its script through GetCode,
 * which builds the resource name, opens the executing assembly's manifest resource stream and
 * reads it into a string. Scripts that hold several batches are split with SplitBatches and
 * returned as one ParameterizedSql per batch, so callers can run each batch separately.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus {
	/// <summary>
	/// Each command is SQL stored as an embedded resource named
	/// "ElviRa.Morpheus.Commands.&lt;name&gt;.sql". The resource is read again on every property
	/// access.
	/// </summary>
	public static class Commands {
		#region backlog

		public static ParameterizedSql FillStorySplitFromNameAndDisplayId {
			get { return new ParameterizedSql(GetCode("FillStorySplitFromNameAndDisplayId")); }
		}

		#endregion

		#region calculated measures

		public static ParameterizedSql DropForeignKeys {
			get { return new ParameterizedSql(GetCode("DropForeignKeys")); }
		}

		public static ParameterizedSql FillProjectPath {
			get { return new ParameterizedSql(GetCode("FillProjectPath")); }
		}

		public static ParameterizedSql FillProjectParentName {
			get { return new ParameterizedSql(GetCode("FillProjectParentName")); }
		}

		public static ParameterizedSql FillEpicPath {
			get { return new ParameterizedSql(GetCode("FillEpicPath")); }
		}

		public static ParameterizedSql FillThemePath {
			get { return new ParameterizedSql(GetCode("FillThemePath")); }
		}

		public static ParameterizedSql FillThemeParentName {
			get { return new ParameterizedSql(GetCode("FillThemeParentName")); }
		}

		public static ParameterizedSql FillEpicParentName {
			get { return new ParameterizedSql(GetCode("FillEpicParentName")); }
		}

		public static ParameterizedSql FillTestNameAndDisplayIdOnRegressionTest {
			get { return new ParameterizedSql(GetCode("FillTestNameAndDisplayIdOnRegressionTest")); }
		}

		/// <summary>
		/// Arguments bind positionally to the script's placeholders, so their order must match it:
		/// day limit, timezone offset, the moment's Id, then the timezone offset a second time.
		/// </summary>
		public static ParameterizedSql LastAuditIDs(float timezoneOffset, Moment moment, int dayLimit) {
			return new ParameterizedSql(
				GetCode("LastAuditIDs"),
				dayLimit,
				timezoneOffset,
				moment.Id,
				timezoneOffset
				);
		}

		/// <summary>
		/// One ParameterizedSql is made per batch; the Select runs as the caller enumerates the
		/// sequence.
		/// </summary>
		public static IEnumerable<ParameterizedSql> CreateIndexes {
			get { return GetCode("CreateIndexes").SplitBatches().Select(sql => new ParameterizedSql(sql)); }
		}

		public static ParameterizedSql DropIndexes {
			get { return new ParameterizedSql(GetCode("DropIndexes")); }
		}

		public static ParameterizedSql DropStatistics {
			get { return new ParameterizedSql(GetCode("DropStatistics")); }
		}

		public static ParameterizedSql DropFunctions {
			get { return new ParameterizedSql(GetCode("DropFunctions")); }
		}

		public static IEnumerable<ParameterizedSql> CreateFunctions {
			get { return GetCode("CreateFunctions").SplitBatches().Select(sql => new ParameterizedSql(sql)); }
		}

		public static IEnumerable<ParameterizedSql> CreateStatistics {
			get { return GetCode("CreateStatistics").SplitBatches().Select(sql => new ParameterizedSql(sql)); }
		}

		public static ParameterizedSql FillTeamInstigatorNames {
			get { return new ParameterizedSql(GetCode("FillTeamInstigatorNames")); }
		}

		#endregion

		/// <summary>
		/// Maps a short command name to its resource name, e.g. "DropIndexes" becomes
		/// "ElviRa.Morpheus.Commands.DropIndexes.sql".
		/// </summary>
		private static string GetCode(string codeName) {
			return LoadString("ElviRa.Morpheus.Commands." + codeName + ".sql");
		}

		/// <summary>
		/// The stream is read to the end before the using block disposes it; the reader in
		/// StreamToString also disposes it.
		/// </summary>
		private static string LoadString(string resourcename) {
			using (var stream = LoadStream(resourcename, Assembly.GetExecutingAssembly()))
				return StreamToString(stream);
		}

		/// <summary>
		/// Takes the assembly as a parameter so other code in this assembly can load resources from
		/// any assembly; GetManifestResourceStream returns null for an unknown name.
		/// </summary>
		internal static Stream LoadStream(string resourcename, Assembly asm) {
			return asm.GetManifestResourceStream(resourcename);
		}

		/// <summary>
		/// StreamReader detects the encoding from a byte order mark and otherwise reads UTF-8.
		/// </summary>
		private static string StreamToString(Stream stream) {
			using (var reader = new StreamReader(stream)) {
				return reader.ReadToEnd();
			}
		}

		public static ParameterizedSql FillOkrKeyResultObjectiveNameAndDisplayId {
			get { return new ParameterizedSql(GetCode("FillOkrKeyResultObjectiveNameAndDisplayId")); }
		}

		public static ParameterizedSql FillOkrObjectiveCascadedFromNameAndDisplayId {
			get { return new ParameterizedSql(GetCode("FillOkrObjectiveCascadedFromNameAndDisplayId")); }
		}
	}
}
