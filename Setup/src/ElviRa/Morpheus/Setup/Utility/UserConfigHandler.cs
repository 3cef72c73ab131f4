/*
 * Reads the instance's user.config XML and turns its analytics connection string into the
 * credentials setup should use.
 */
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using ElviRa.Morpheus.Setup.Install;
using System.Xml.XPath;

namespace ElviRa.Morpheus.Setup.Utility
{
    class UserConfigHandler
    {
        public static string ConfigFileName = "user.config";
        public static string AnalyticsConnectionString = @"//add[@key='AnalyticsConnectionString']/@value";
        private readonly string _instanceDir;
        private XmlDocument _xmldoc;

        /// <summary>
        /// Loads the file from the instance directory on first access and caches it for the
        /// handler's lifetime. The null XmlResolver stops the loader from fetching external DTDs or
        /// entities.
        /// </summary>
        private XmlDocument Settings
        {
            get
            {
                if (_xmldoc == null)
                {
                    _xmldoc = new XmlDocument();
                    _xmldoc.XmlResolver = null;
                    _xmldoc.Load(Path.Combine(_instanceDir, ConfigFileName));
                }
                return _xmldoc;
            }
        }

        public Credentials MetaCredentials
        {
            get
            {
                // Expects an add element with that key, and its value attribute, to exist in the
                // file.
                var connectionString = new SqlConnectionStringBuilder(Settings.SelectSingleNode(AnalyticsConnectionString).Value);
                // With integrated security the connection carries no SQL login, so an empty user
                // name and password are returned.
                if (connectionString.IntegratedSecurity)
                    return new Credentials("", "");
                return new Credentials(connectionString.UserID, connectionString.Password);
            }
        }

        public UserConfigHandler(string instanceDirectory)
        {
            _instanceDir = instanceDirectory;
        }
    }
}
