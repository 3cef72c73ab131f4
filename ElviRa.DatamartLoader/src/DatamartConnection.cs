/*
 * A Connection built from the DatamartConnectionString app setting, the same setting
 * LookupsConnection reads.
 */
using System.Configuration;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus
{
    public class DatamartConnection : Connection
    {
        public DatamartConnection() : base(ConfigurationManager.AppSettings["DatamartConnectionString"])
        {
        }
    }
}
