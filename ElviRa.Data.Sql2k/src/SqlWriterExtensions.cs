/*
 * Writes a variable name to a SqlWriter prefixed with "@".
 */
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal static class SqlWriterExtensions {
		public static SqlWriter Write(this SqlWriter writer, VariableName name) {
			return writer.Write("@").Write(name.ToString());
		}
	}
}
