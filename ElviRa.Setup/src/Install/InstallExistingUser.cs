/*
 * Queues the steps for a site that uses an existing database user.
 */
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class InstallExistingUser : InstallSequence
	{
		public InstallExistingUser(string instance, string server, string database, string instancekey, out string connectionString)
		{
			// Queues an InstallReg step for the "SecureUser" entry under instancekey, with null
			// for its other two arguments.
			Add(new InstallReg(instancekey, "SecureUser", null, null));

			// Only when GlobalSetupBase.DoInstall is set does it also write a connection string
			// with the web app's credentials into the ConnectionString appSetting under WebDir.
			if (GlobalSetupBase.DoInstall)
			{
				string mybuilder = Database.BuildConnectionString("ElviRa", instance, server, database, GlobalSetupBase.WebAppDbUser, GlobalSetupBase.WebAppDbPassword);
				Add(new FixupUserConfig(GlobalSetupBase.WebDir, @"//appSettings/add[@key='ConnectionString']/@value", mybuilder));
			}

			// The returned string keeps the literal "{username}" and "{password}" placeholders, so
			// it carries no real credentials.
			connectionString = Database.BuildConnectionString("ElviRa", instance, server, database, "{username}", "{password}");
		}

		#region InstallStep Members

		public override string Description
		{
			get { return "Configure for existing user"; }
		}
		#endregion

	}
}
