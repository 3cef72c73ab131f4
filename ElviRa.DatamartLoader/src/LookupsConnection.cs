/*
 * A Connection to the same database as DatamartConnection, read from DatamartConnectionString.
 */
using System.Configuration;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus
{
	public class LookupsConnection : Connection
	{
		public LookupsConnection() : base(ConfigurationManager.AppSettings["DatamartConnectionString"])
		{
		}
	}
}
