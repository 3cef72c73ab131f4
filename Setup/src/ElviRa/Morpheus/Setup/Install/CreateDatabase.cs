/*
 * Creates the named database while connected to master, and passes DROP DATABASE of the same name
 * as the rollback SQL.
 */
using System;

namespace ElviRa.Morpheus.Setup.Install
{
    public class CreateDatabase : InstallSequence
    {
        public CreateDatabase(string server, string database, object cn) : base(String.Format("Create database {0} on server {1}", database, server))
        {
            // Doubling ] keeps a name such as a]b inside brackets as [a]]b]; a null name becomes
            // empty.
            string quotedName = (database ?? String.Empty).Replace("]", "]]");
            string sql = String.Format("CREATE DATABASE [{0}]", quotedName);
            string rollback = String.Format("DROP DATABASE [{0}]", quotedName);
            Add(new InstallSql(sql, rollback, cn, "master"));
        }
    }
}
