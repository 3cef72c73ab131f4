/*
 * Queues one ALTER DATABASE step that sets the ANSI-related session options on the named database.
 */
using System;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class SetDatabaseOptions : InstallSequence
	{
		private string _dbname;

		public SetDatabaseOptions(string database, object cn)
		{
			_dbname = database;
			// Doubling ']' keeps the name inside its brackets, so a]b becomes [a]]b]. A null name
			// gives the text "[]".
			var quoted = (database ?? string.Empty).Replace("]", "]]");
			var sql = string.Format(@"ALTER DATABASE [{0}] SET ARITHABORT ON,CONCAT_NULL_YIELDS_NULL ON,QUOTED_IDENTIFIER ON,ANSI_NULLS ON,ANSI_PADDING ON,ANSI_WARNINGS ON,NUMERIC_ROUNDABORT OFF", quoted);
			// A null database makes InstallSql skip the switch, so the statement runs on whatever
			// database the connection is currently using.
			Add(new InstallSql(sql, cn, null));
		}

		#region InstallStep Members

		public override string Description
		{
			get { return string.Format("Set Database Options for {0}", _dbname); }
		}
		#endregion

	}
}
