/*
 * Configures error logging of a web application by adding XPath-keyed entries to a shared
 * web.config fixup dictionary, either for logging to XML files in a folder or for logging to a SQL
 * database. Each constructor sets the same attribute paths, putting null into the ones its mode
 * does not use.
 */
using System.Collections;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
    public class InstallElmah : InstallSequence
    {
        public override string Description => "Configure Logging";

        /// <summary>
        /// File mode also adds a step that makes sure the exceptions folder exists.
        /// </summary>
        public InstallElmah(IDictionary webconfigfixups, string webApp, string exceptionsFolder)
        {
            Add(new EnsureFolder(exceptionsFolder));
            // IDictionary.Add throws on a key already present, so only one InstallElmah may feed a
            // given dictionary.
            webconfigfixups.Add("/configuration/elmah/errorLog/@configSource", null);
            webconfigfixups.Add("/configuration/elmah/errorLog/@applicationName", webApp);
            webconfigfixups.Add("/configuration/elmah/errorLog/@type", "Elmah.XmlFileErrorLog, Elmah");
            webconfigfixups.Add("/configuration/elmah/errorLog/@logPath", exceptionsFolder);
            webconfigfixups.Add("/configuration/elmah/errorLog/@connectionStringName", null);
            webconfigfixups.Add("/configuration/connectionStrings/add[@name='ElmahErrorLog']", null);
        }
        /// <summary>
        /// Database mode adds no steps; it points errorLog at a connection string named
        /// ElmahErrorLog, built from the server, database and credentials.
        /// </summary>
        public InstallElmah(IDictionary webconfigfixups, string webApp, string dbServer, string dbName, string dbUserName, string dbPassword)
        {
            var cs     = Database.BuildConnectionString("ElviRa", webApp, dbServer, dbName, dbUserName, dbPassword);
            webconfigfixups.Add("/configuration/elmah/errorLog/@configSource", null);
            webconfigfixups.Add("/configuration/elmah/errorLog/@applicationName", webApp);
            webconfigfixups.Add("/configuration/elmah/errorLog/@type", "Elmah.SqlErrorLog, Elmah");
            webconfigfixups.Add("/configuration/elmah/errorLog/@logPath", null);
            webconfigfixups.Add("/configuration/elmah/errorLog/@connectionStringName", "ElmahErrorLog");
            webconfigfixups.Add("/configuration/connectionStrings/add[@name='ElmahErrorLog']/@connectionString", cs);
        }
    }
}
