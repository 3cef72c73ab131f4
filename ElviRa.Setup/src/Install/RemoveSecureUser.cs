/*
 * Removes the database user whose name is stored in the "SecureUser" registry value under
 * instancekey. It queues five DestructiveSql steps, so nothing runs until commit. In order, they
 * take the user out of the db_owner, db_datawriter and db_datareader roles, revoke its database
 * access, and then drop its server login. Each statement first checks that the user or login
 * exists, so running it again after the user is gone does nothing.
 */
using System;
using ElviRa.Setup;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class RemoveSecureUser : InstallSequence
	{
		readonly string _username;

		public RemoveSecureUser(string database, string instancekey, object cn)
		{
			// Get db_username
			var v = Reg.Default.GetValue(instancekey, "SecureUser");
			var username = (string)v;
			_username = username;

			// Escape single-quotes
			var u = username.Replace("'", "''");

			// Remove user from database
			var sql = string.Format("if USER_ID('{0}') is not null EXEC sp_droprolemember 'db_owner', '{0}'", u);
			Add(new DestructiveSql(sql, cn, database));

			sql = string.Format("if USER_ID('{0}') is not null EXEC sp_droprolemember 'db_datawriter', '{0}'", u);
			Add(new DestructiveSql(sql, cn, database));

			sql = string.Format("if USER_ID('{0}') is not null EXEC sp_droprolemember 'db_datareader', '{0}'", u);
			Add(new DestructiveSql(sql, cn, database));

			// Remove user from database
			sql = string.Format("if USER_ID('{0}') is not null EXEC sp_revokedbaccess '{0}'", u);
			// Access is revoked only after the role memberships are gone, and the login is dropped
			// last.
			Add(new DestructiveSql(sql, cn, database));

			// Remove user from server
			sql = string.Format("if exists (select * from sys.syslogins where name='{0}') EXEC sp_droplogin '{0}'", u);
			Add(new DestructiveSql(sql, cn, database));
		}

		#region SequenceBase Members

		public override string Description
		{
			get { return string.Format("Delete secure user {0}", _username); }
		}
		#endregion

	}
}
