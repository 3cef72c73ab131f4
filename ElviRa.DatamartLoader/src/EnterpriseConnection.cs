/*
 * A Connection configured from the EnterpriseConnectionString app setting; a missing key hands the
 * base constructor null.
 */
using System.Configuration;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus
{
    public class EnterpriseConnection : Connection
    {
        public EnterpriseConnection() : base(ConfigurationManager.AppSettings["EnterpriseConnectionString"])
        {
        }
    }
}
