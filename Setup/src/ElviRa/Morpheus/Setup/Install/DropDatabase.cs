/*
 * Drops a database from master in two steps, both with null rollback SQL. First it forces
 * single-user mode, then it issues DROP DATABASE.
 */
using System;

namespace ElviRa.Morpheus.Setup.Install
{
    public class DropDatabase : InstallSequence
    {
        public DropDatabase(string server, string database, object cn) :
            base(String.Format("Dropping database {0} on server {1}", database, server))
        {
            string quotedName = (database ?? String.Empty).Replace("]", "]]");
            // ROLLBACK IMMEDIATE disconnects other sessions and rolls back their open
            // transactions, so the DROP that follows is not blocked by open connections.
            string setSingleUserModeSql = String.Format("alter database [{0}] set single_user with rollback immediate", quotedName);
            Add(new InstallSql(setSingleUserModeSql, null, cn, "master"));
            
            string sql = String.Format("DROP DATABASE [{0}]", quotedName);
            Add(new InstallSql(sql, null, cn, "master"));
        }
    }
}
