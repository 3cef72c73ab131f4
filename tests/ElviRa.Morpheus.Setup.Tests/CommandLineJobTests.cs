/*
 * Parses setup command lines and checks the RuntimeParameters built from them. Parse passes the
 * parsed CommandLine both to the runtime parameters and to a fresh InstanceManager. InstallSales,
 * through the base class's AddInstance, records an installed instance, and creating the App folder
 * stands for shipped application files. Each test first sets up those two conditions, which decide
 * the chosen action and where database names come from.
 */
using System;
using System.IO;
using System.Linq;
using ElviRa.Morpheus.Setup;
using Ookii.CommandLine;
using Xunit;

namespace ElviRa.Morpheus.Setup.Tests
{
	/// <summary>
	/// Each job as Main wires it: the parsed command line, the installed instances and the
	/// runtime parameters the run acts on.
	/// </summary>
	public class CommandLineJobTests : SetupTestBase
	{
		/// <summary>
		/// The application source folder under the test directory. Whether it exists is one of the
		/// two inputs that pick the action when none is given.
		/// </summary>
		private string App { get { return Path.Combine(Dir, "App"); } }

		private static RuntimeParameters Parse(params string[] arguments)
		{
			var commandLine = new CommandLineParser<CommandLine>().Parse(arguments);
			// The InstanceManager gets the same command line, so a leading positional name can
			// select among installed instances.
			return new RuntimeParameters(commandLine, new SavedParameters(), new InstanceManager(commandLine));
		}

		private string InstallSales()
		{
			// Records an instance named sales with a version, an instance directory, servers and
			// names for both databases, and a secure datamart user. It returns AddInstance's
			// result.
			return AddInstance("sales", "Version", "24.2.0.0", "InstanceDir", "/opt/loader/sales",
				"EnterpriseDbServer", "db1", "EnterpriseDbName", "Sales",
				"DatamartDbServer", "db1", "DatamartDbName", "Sales-datamart", "DatamartSecureUser", "DatamartLoader_0a1b2c3d4e5f");
		}

		[Fact]
		public void SilentInstall_BuildsANewInstanceFromTheSwitches()
		{
			Directory.CreateDirectory(App);
			// Nothing is installed, so the action becomes Install. The enterprise name alone
			// yields the datamart name "Sales-datamart" and the instance name "Sales to
			// Sales-datamart", and the server falls back to (local).
			var p = Parse("-VeryQuiet", "-EnterpriseDbName", "Sales", "-AppSourceDir", App);

			// VeryQuiet turns Quiet on as well.
			Assert.True(p.Quiet && p.VeryQuiet);
			Assert.Equal(SetupAction.Install, p.Action);
			Assert.False(p.Instance.IsInstalled);
			Assert.Equal("(local)", p.Enterprise.DbServer);
			Assert.Equal("Sales-datamart", p.Datamart.DbName);
			Assert.Equal("Sales to Sales-datamart", p.Instance.Name);
			Assert.False(p.IntegrateAnalytics);
			Assert.Equal("setup.log", Path.GetFileName(p.LogFilename));
		}

		[Fact]
		public void Upgrade_ActsOnTheInstalledInstance()
		{
			Directory.CreateDirectory(App);
			InstallSales();
			// No database switches are given, so servers, names, directory and old version all
			// come from the recorded sales instance.
			var p = Parse("-Quiet", "-Action", "Upgrade", "-AppSourceDir", App);

			Assert.True(p.Quiet);
			Assert.False(p.VeryQuiet);
			Assert.True(p.ActionRequiresNewBits && p.ActionRequiresOldBits);
			Assert.Equal("sales", p.Instance.Name);
			Assert.Equal(new Version(24, 2, 0, 0), p.OldAppVersion);
			Assert.Equal("/opt/loader/sales", p.InstanceDir);
			Assert.Equal("db1", p.Enterprise.DbServer);
			Assert.Equal("Sales-datamart", p.Datamart.DbName);
			Assert.True(p.Datamart.IsSecureUserInstalled);
		}

		[Fact]
		public void AddAnalytics_UpgradesWithTheNamedAnalyticsDatabase()
		{
			Directory.CreateDirectory(App);
			InstallSales();
			// The recorded instance has no analytics settings, so giving an analytics server and
			// name on an upgrade counts as adding analytics.
			var p = Parse("-VeryQuiet", "-Action", "Upgrade", "-AppSourceDir", App, "-AnalyticsDbServer", "db2", "-AnalyticsDbName", "Sales-analytics");

			Assert.True(p.IsAddingAnalytics);
			Assert.True(p.IntegrateAnalytics);
			Assert.Equal("db2", p.Analytics.DbServer);
			Assert.Equal("Sales-analytics", p.Analytics.DbName);
		}

		[Fact]
		public void Upgrade_TakesTheDatabaseNameFromTheCommandLineOverTheRegistry()
		{
			Directory.CreateDirectory(App);
			InstallSales();
			// The switch overrides only the datamart name; the enterprise name still comes from
			// the record.
			var p = Parse("-VeryQuiet", "-Action", "Upgrade", "-AppSourceDir", App, "-DatamartDbName", "Sales-dm");

			Assert.Equal("Sales-dm", p.Datamart.DbName);
			Assert.Equal("Sales", p.Enterprise.DbName);
		}

		[Fact]
		public void Uninstall_PicksTheNamedInstance()
		{
			InstallSales();
			AddInstance("ops", "Version", "24.3.0.0", "DatamartDbName", "Ops-datamart");
			// The leading positional "ops" picks that instance over sales. App is never created,
			// and uninstall needs no new files (ActionRequiresNewBits is false).
			var p = Parse("ops", "-VeryQuiet", "-Action", "Uninstall", "-DeleteDatabase", "-AppSourceDir", App);

			Assert.Equal("ops", p.Instance.Name);
			Assert.True(p.DeleteDatabase);
			Assert.False(p.ActionRequiresNewBits);
			Assert.False(p.UseExistingUser);
			Assert.Equal("Ops-datamart", p.Datamart.DbName);
		}

		[Fact]
		public void Uninstall_KeepsTheDatabaseWhenTheWizardUnticksDeleteDatabase()
		{
			InstallSales();
			var p = Parse("sales", "-Action", "Uninstall", "-DeleteDatabase", "-AppSourceDir", App);

			// DeleteDatabase stays writable after parsing, so a later choice can clear what the
			// command line asked for.
			p.DeleteDatabase = false;

			Assert.False(p.DeleteDatabase);
		}

		[Theory]
		[InlineData(true, true, SetupAction.Upgrade)]
		[InlineData(false, true, SetupAction.Uninstall)]
		[InlineData(true, false, SetupAction.Install)]
		[InlineData(false, false, SetupAction.Unknown)]
		public void WithoutAction_TheActionFollowsWhatIsInstalled(bool appShipped, bool installed, SetupAction expected)
		{
			if (appShipped)
				Directory.CreateDirectory(App);
			if (installed)
				InstallSales();

			// Traced: App present and sales installed gives Upgrade; only installed gives
			// Uninstall; only App gives Install; neither gives Unknown.
			Assert.Equal(expected, Parse("-VeryQuiet", "-AppSourceDir", App).Action);
		}

		[Theory]
		[InlineData("-Action", "Reinstall")]
		[InlineData("-ConnectTimeout", "soon")]
		[InlineData("-DatamartDbName")]
		[InlineData("-Silent")]
		[InlineData("sales", "ops")]
		public void BadCommandLine_IsRefused(params string[] arguments)
		{
			// Cases refused: an action name the parser rejects, a non-numeric timeout, a switch
			// with no value, a switch it does not accept, and two positional names.
			Assert.Throws<CommandLineArgumentException>(() => new CommandLineParser<CommandLine>().Parse(arguments));
		}
	}
}
