/*
 * A sequence of one InstallSql step that creates the named database from master, with a matching
 * DROP DATABASE as its undo command.
 */
namespace ElviRa.Setup.Install {

    public class CreateDatabase : InstallSequence {
        private string _server;
        private string _database;

        public CreateDatabase(string server, string database, object cn) {
            _server = server;
            _database = database;
            // Doubling "]" escapes it inside a bracketed identifier, so the name a]b becomes
            // [a]]b].
            string quoted = database?.Replace("]", "]]");
            string createcommand = $"CREATE DATABASE [{quoted}]";
            string dropcommand = $"DROP DATABASE [{quoted}]";
            Add(new InstallSql(createcommand, dropcommand, cn, "master"));
        }

        public override string Description { get { return $"Create database {_database} on server {_server}"; } }
    }

}
