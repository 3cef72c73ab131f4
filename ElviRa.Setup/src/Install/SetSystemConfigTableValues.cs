/*
 * Base for sequences that write name/value rows into dbo.SystemConfig. Each AddConfigEntry queues
 * one InstallSql step, and the optional condition is passed through to InstallSequence.
 */
using System;

namespace ElviRa.Setup.Install
{
	public class SetSystemConfigTableValues : InstallSequence
	{

		protected SetSystemConfigTableValues(string description) : this(description, null) { }
		protected SetSystemConfigTableValues(string description, Func<bool> condition)
			: base("System Config: " + description, condition) { }

		/// <summary>
		/// Builds an upsert: it updates the row with that name, and inserts one when no row was
		/// updated. For example, the value it's becomes the literal 'it''s'. The header line is the
		/// script's first line, so it becomes the progress section title. Line breaks in the value
		/// are turned into spaces there so the title stays on one line.
		/// </summary>
		protected void AddConfigEntry(string database, object cn, string name, object value)
		{
			var literal = IsNullValue(value) ? "null" : "'" + value.ToString().Replace("'", "''") + "'";
			var sql = string.Format(
					"-- {0} = {2}" + "\r\n" +
					"declare @name varchar(100),@val nvarchar(4000);select @name='{0}',@val={1}" + "\r\n" +
					"update dbo.[SystemConfig] set [Value]=@val where [Name]=@name" + "\r\n" +
					"if @@ROWCOUNT=0 insert dbo.[SystemConfig]([Name],[Value]) values (@name,@val)"
				, name
				, literal
				, literal.Replace("\r", " ").Replace("\n", " "));
			Add(new InstallSql(sql, cn, database));
		}
		/// <summary>
		/// null and "" both count as empty, and either one is stored as SQL null rather than as an
		/// empty string.
		/// </summary>
		private static bool IsNullValue(object value)
		{
			return (value == null) || (value is string && (value as string) == string.Empty);
		}
	}
}
