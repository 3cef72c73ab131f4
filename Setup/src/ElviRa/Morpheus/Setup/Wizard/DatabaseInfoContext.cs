/*
 * Wizard state for the database connection; server, user and password are read separately but set
 * together through SetDatabaseInfo, while product version and database name can each be set on
 * their own.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using static ElviRa.Morpheus.Setup.Utility.Database;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface DatabaseInfoContext
	{
		string DbServer
		{
			get;
		}

		string DbUser
		{
			get;
		}

		string DbPassword
		{
			get;
		}

		void SetDatabaseInfo( string server, string user, string password);

		DatabaseProductVersion Product
		{
			get;
			set;
		}

		string DbName
		{	
			get;
			set;
		}
	}
}
