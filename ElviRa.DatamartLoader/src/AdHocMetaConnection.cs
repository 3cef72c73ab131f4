/*
 * A Connection whose connection string is read from the AnalyticsConnectionString app setting.
 */
using System.Configuration;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus {
    public class AdHocMetaConnection : Connection {
        public AdHocMetaConnection() : base(ConfigurationManager.AppSettings["AnalyticsConnectionString"]) { }
    }
}
