/*
 * Exercises setup steps and helpers that need no database server. These include XML config edits,
 * the two connection string builders, the server version check, the datamart loader's file install
 * and uninstall, and the SQL script reader. Files go under the base class's Dir, instances go into
 * the registry through AddInstance, and steps report to its Monitor. Transacted runs are checked
 * after success and after a later step fails, to show that files and registry values are put back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ElviRa.Morpheus.Setup;
using ElviRa.Morpheus.Setup.Actions;
using ElviRa.Morpheus.Setup.Install;
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Setup.Wizard;
using Xunit;

namespace ElviRa.Morpheus.Setup.Tests
{
	/// <summary>
	/// Rules the install steps rest on that need no SQL Server.
	/// </summary>
	public class SetupRuleTests : SetupTestBase
	{
		[Fact]
		public void LoaderConfigEdit_SetsConnectionStringsAndDropsAnalyticsOnlyOnCommit()
		{
			// A loader config whose appSettings name an external user.config and whose log4net
			// root has no level element yet.
			var config = WriteFile("ElviRa.DatamartLoader.exe.config",
				@"<configuration><appSettings file=""user.config""><add key=""EnterpriseConnectionString"" value="""" />" +
				@"<add key=""DatamartConnectionString"" value="""" /><add key=""AnalyticsConnectionString"" value=""old"" /></appSettings>" +
				@"<log4net><root /></log4net></configuration>");
			// Kept so the test can show that Execute alone leaves the file untouched.
			var before = File.ReadAllText(config);
			// The settings Global writes for an install without analytics.
			var edit = new ModifyXmlFile(config, new ListDictionary
			{
				{"//appSettings/add[@key='EnterpriseConnectionString']/@value", "Server=db1;Database=Sales"},
				{"//appSettings/add[@key='DatamartConnectionString']/@value", "Server=db1;Database=Sales-datamart"},
				{"//appSettings/add[@key='AnalyticsConnectionString']/@value", null},
				{"//log4net/root/level/@value", "INFO"}
			});

			// Execute only stages the edits; the file on disk changes at Commit.
			edit.Execute(Monitor);
			Assert.Equal(before, File.ReadAllText(config));
			edit.Commit(Monitor);

			var doc = XDocument.Load(config);
			var settings = doc.Descendants("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
			Assert.Equal("Server=db1;Database=Sales", settings["EnterpriseConnectionString"]);
			Assert.Equal("Server=db1;Database=Sales-datamart", settings["DatamartConnectionString"]);
			// A null value in the edit list leaves the add element in place but without a value
			// attribute, so the cast reads null.
			Assert.Null(settings["AnalyticsConnectionString"]);
			// The level element did not exist before; the edit creates it under root.
			Assert.Equal("INFO", (string)doc.Root.Element("log4net").Element("root").Element("level").Attribute("value"));
		}

		[Theory]
		[InlineData(null, null)]
		[InlineData("", "")]
		[InlineData("DatamartLoader_0a1b2c3d4e5f", "p;w\"d'=")]
		public void LoaderConnectionString_UsesTheSecureUserOrWindowsAuthentication(string user, string password)
		{
			// The setup's own login (sa) is given here, but the loader credentials are passed
			// separately below, and only those may reach the result.
			var datamart = new NewInstanceDatabaseParameters(new CommandLine.DatabaseCommandLine("db1", "sa", "secret", "Sales-datamart"), Constants.Datamart);
			// ConnectionString is private, so it is reached by reflection on a Global built from
			// null arguments.
			var method = typeof(Global).GetMethod("ConnectionString", BindingFlags.NonPublic | BindingFlags.Instance);

			var built = new SqlConnectionStringBuilder((string)method.Invoke(new Global(null, null, null), new object[] { datamart, new Credentials(user, password), "sales" }));

			Assert.Equal("db1", built.DataSource);
			Assert.Equal("Sales-datamart", built.InitialCatalog);
			Assert.Equal("Agility Datamart Loader (sales)", built.ApplicationName);
			// The timeout of 80 and Enlist off are fixed, whoever the user is.
			Assert.Equal(80, built.ConnectTimeout);
			Assert.False(built.Enlist);
			// With a null or empty user, integrated security is on and user and password come back
			// empty. With a user, both are kept exactly, the password's quote, semicolon and
			// equals characters included, which the builder's round trip would split if they were
			// not quoted.
			Assert.Equal(string.IsNullOrEmpty(user), built.IntegratedSecurity);
			Assert.Equal(user ?? "", built.UserID);
			Assert.Equal(string.IsNullOrEmpty(user) ? "" : password, built.Password);
		}

		[Theory]
		[InlineData("", "", true)]
		[InlineData("sa", "pa\"ss;word", false)]
		public void SetupConnectionString_QuotesServerUserAndPassword(string user, string password, bool trusted)
		{
			var method = typeof(Database).GetMethod("ConnectionString", BindingFlags.NonPublic | BindingFlags.Static);

			// The server name holds a semicolon and must come back whole, so the server value is
			// quoted too.
			var built = new SqlConnectionStringBuilder((string)method.Invoke(null, new object[] { "(local);x", user, password }));

			Assert.Equal("(local);x", built.DataSource);
			// An empty user means integrated security; pooling is off in both cases.
			Assert.Equal(trusted, built.IntegratedSecurity);
			Assert.Equal(user, built.UserID);
			Assert.Equal(password, built.Password);
			Assert.False(built.Pooling);
		}

		[Theory]
		[InlineData("12.0.6024.0", false, "This application requires SQL Server 2016 or greater.")]
		[InlineData("15.0.2000.5", true, null)]
		[InlineData("17.0.1000.7", true, "This application is not supported above SQL Server 2025.")]
		[InlineData(null, true, "Unable to determine SQL Server's version.")]
		public void ServerVersionCheck_FollowsTheShippedSqlVersions(string productVersion, bool proceeds, string expected)
		{
			var info = new Dictionary<string, object>();
			if (productVersion != null)
				info.Add("ProductVersion", productVersion);
			string message;

			// 12.x is refused. 15.x proceeds with no message. 17.x and a missing ProductVersion
			// still proceed but return a message.
			Assert.Equal(proceeds, DatabaseInfoWizard.CheckServerVersion(info, out message));
			Assert.Equal(expected, message);
		}

		[Theory]
		[InlineData("24.3.0.0", "24.3.7", true)]
		[InlineData("24.3.0.0", "24.4", false)]
		[InlineData("24.3.0.0", "23.3", false)]
		public void EnterpriseRelease_MustMatchTheLoaderMajorMinor(string loader, string enterprise, bool compatible)
		{
			Assert.Equal(compatible, new Version(loader).HasSameMajorMinorAs(new Version(enterprise)));
		}

		/// <summary>
		/// Lays out shipped files in App and an installed sales folder with a config, user.config,
		/// a log and a stale file. The recorded InstanceDir points elsewhere, so both its rewrite
		/// and its restore can be seen.
		/// </summary>
		private string ShipOldAndNewLoader()
		{
			WriteFile("App/ElviRa.DatamartLoader.exe.config", "new");
			WriteFile("App/user.config", "shipped");
			WriteFile("sales/ElviRa.DatamartLoader.exe.config", "old");
			WriteFile("sales/user.config", "mine");
			WriteFile("sales/Logs/run.log", "log");
			WriteFile("sales/stale.txt", "stale");
			return AddInstance("sales", "InstanceDir", "/old/place");
		}

		[Fact]
		public void LoaderUpgrade_ReplacesFilesButKeepsPreservedOnes()
		{
			var key = ShipOldAndNewLoader();

			// On success the shipped config replaces the old one, user.config and Logs carry over,
			// the stale file is gone, and InstanceDir becomes the real folder. No extra folder is
			// left beside App and sales.
			new InstallDatamartLoader(Path.Combine(Dir, "App"), Path.Combine(Dir, "sales"), "sales", key).ExecuteTransacted(Monitor);

			Assert.Equal("new", Read("sales/ElviRa.DatamartLoader.exe.config"));
			Assert.Equal("mine", Read("sales/user.config"));
			Assert.Equal("log", Read("sales/Logs/run.log"));
			Assert.False(File.Exists(Path.Combine(Dir, "sales/stale.txt")));
			Assert.Equal(Path.Combine(Dir, "sales"), Reg.Default.GetValue(key, "InstanceDir"));
			Assert.Equal(new[] { "App", "sales" }, Directory.GetDirectories(Dir).Select(Path.GetFileName).OrderBy(n => n));
		}

		[Fact]
		public void FailedLoaderUpgrade_RestoresFilesAndRegistry()
		{
			var key = ShipOldAndNewLoader();
			var seq = new InstallSequence("Setup");
			seq.Add(new InstallDatamartLoader(Path.Combine(Dir, "App"), Path.Combine(Dir, "sales"), "sales", key));
			// The second step targets a file that does not exist, so it fails after the loader
			// step has run, and the sequence must undo that step.
			seq.Add(new ModifyXmlFile(Path.Combine(Dir, "sales", "missing.config"), "//appSettings/@file", "user.config"));

			Assert.Throws<ExecutePhaseErrors>(() => seq.ExecuteTransacted(Monitor));

			// After the failure the old config, the stale file and the old InstanceDir are all
			// back, and no working folder remains.
			Assert.Equal("old", Read("sales/ElviRa.DatamartLoader.exe.config"));
			Assert.Equal("stale", Read("sales/stale.txt"));
			Assert.Equal("/old/place", Reg.Default.GetValue(key, "InstanceDir"));
			Assert.Equal(new[] { "App", "sales" }, Directory.GetDirectories(Dir).Select(Path.GetFileName).OrderBy(n => n));
		}

		[Fact]
		public void LoaderUpgrade_RestoresTheOldFilesWhenAPreservedFileCannotBeCopiedBack()
		{
			var key = ShipOldAndNewLoader();

			// The running loader holds its user.config open.
			using (new FileStream(Path.Combine(Dir, "sales", "user.config"), FileMode.Open, FileAccess.Read, FileShare.None))
				Assert.Throws<ExecutePhaseErrors>(() => new InstallDatamartLoader(Path.Combine(Dir, "App"), Path.Combine(Dir, "sales"), "sales", key).ExecuteTransacted(Monitor));

			// Because user.config could not be carried over, the step put the old folder back as
			// it was.
			Assert.Equal("old", Read("sales/ElviRa.DatamartLoader.exe.config"));
			Assert.Equal("mine", Read("sales/user.config"));
			Assert.Equal("stale", Read("sales/stale.txt"));
			Assert.Equal(new[] { "App", "sales" }, Directory.GetDirectories(Dir).Select(Path.GetFileName).OrderBy(n => n));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Uninstall_RemovesTheSetupFolderWithTheLastInstance(bool otherInstanceLeft)
		{
			var key = AddInstance("sales", "Version", "24.3.0.0");
			if (otherInstanceLeft)
				AddInstance("ops", "Version", "24.3.0.0");
			// The uninstall entry that UninstallArp removes only when sales was the last instance.
			Reg.Default.SetValue(Constants.UninstallKey, "DisplayName", Constants.AppCompleteName);
			WriteFile("sales/ElviRa.DatamartLoader.exe", "loader");
			WriteFile("setup/ElviRa.DatamartLoader.Setup.exe", "setup");
			// The file steps of Global's uninstall sequence.
			var seq = new UninstallSequence();
			seq.Add(new UninstallFolder(Path.Combine(Dir, "sales")));
			seq.Add(new UninstallReg(key));
			seq.Add(new UninstallArp(Path.Combine(Dir, "setup")));

			// The steps run in order: the instance folder, then its registry key, then the setup
			// folder and uninstall entry.
			seq.ExecuteTransacted(Monitor);

			Assert.False(Directory.Exists(Path.Combine(Dir, "sales")));
			Assert.Null(Reg.Default.GetValue(key, "Version"));
			Assert.Equal(otherInstanceLeft, Directory.Exists(Path.Combine(Dir, "setup")));
			// The setup folder and the uninstall key go only when no instance is left; with ops
			// still recorded, both stay.
			Assert.Equal(otherInstanceLeft, Reg.Default.GetSubKeyNames(Constants.UninstallKey) != null);
		}

		[Fact]
		public void DatabaseScripts_DefiningAnObjectTwiceAreRefused()
		{
			WriteFile("Sql/Meta.ETLActivityLog.sql", "CREATE TABLE Meta.ETLActivityLog (\n\tID int NOT NULL\n)\nGO\n");
			// The same table appears in two files, the second in a subfolder, so the scan covers
			// nested folders. The error names that second file.
			WriteFile("Sql/More/Meta.Copy.sql", "-- a second copy\nCREATE TABLE Meta.ETLActivityLog (\n\tID int NOT NULL\n)\nGO\n");

			// The scripts are read while BuildDatabase is constructed, so the duplicate is refused
			// before any connection is needed.
			var error = Assert.Throws<ApplicationException>(() => new BuildDatabase(Path.Combine(Dir, "Sql"), "Sales-datamart", null, true));

			Assert.Contains("Object named 'ETLActivityLog' defined multiple times", error.Message);
			Assert.Contains("Meta.Copy.sql (1)", error.Message);
		}

		[Fact]
		public void DatabaseUpgrade_SkipsAnExistingDboTableWrittenWithoutSchema()
		{
			// The table has no schema here, so it matches the existing dbo descriptor below.
			WriteFile("Sql/Tables.sql", "CREATE TABLE ETLActivityLog (\n\tID int NOT NULL\n)\nGO\n");
			var build = new BuildDatabase(Path.Combine(Dir, "Sql"), "Sales-datamart", null, true);
			var existing = new Database.Descriptor("TABLE", "ETLActivityLog", "dbo");
			build.ExistingObjects = new Hashtable { { existing, existing } };
			// Reflection takes entry 1 of the private _phases array as the step that handles this
			// table.
			var tables = (InstallStep)((Array)typeof(BuildDatabase).GetField("_phases", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(build)).GetValue(1);

			// A skipped batch runs no SQL, so the missing connection is never touched.
			Assert.Null(Record.Exception(() => tables.Execute(Monitor)));
		}
	}
}
