/*
 * Recreates a database by running DropDatabase and then CreateDatabase as one sequence; rollback
 * visits them in reverse, so the create is undone first.
 */
using System;

namespace ElviRa.Morpheus.Setup.Install
{
    public class RecreateDatabase : InstallSequence
    {
        #region Constructors

        public RecreateDatabase(string server, string database, object cn)
            : base(String.Format("Recreating database {0} on server {1}", database, server))
        {
            Add(new DropDatabase(server, database, cn));
            Add(new CreateDatabase(server, database, cn));
        }

        #endregion
    }
}
