/*
 * Drives setup's command-line parsing and parameter loading through reflection on GlobalBase. The
 * test class extends GlobalBase so it can call LoadParameters, AsFlag, Quiet and QuietLevel
 * without qualification. Parse adds a program name in front of the arguments, fills a collection
 * through the private static parser, installs that collection as the static command line and
 * clears the cached quiet level. Context then builds the setup context that LoadParameters fills.
 * Because all of this state is static, the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using ElviRa.Setup;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Setup.Tests
{
	/// <summary>Setup.exe's hand-parsed command line, as GlobalBase reads it.</summary>
	public class CommandLineTests : GlobalBase
	{
		private static readonly Type G = typeof(GlobalBase);

		/// <summary>Parses args (after the program path) into GlobalBase.CommandLine, as Main does.</summary>
		private static NameValueCollection Parse(params string[] args)
		{
			var values = new NameValueCollection();
			var all = new string[args.Length + 1];
			all[0] = "Setup.exe";
			args.CopyTo(all, 1);
			G.GetMethod("ParseCommandLine", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { all, values });
			G.GetField("_commandline", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, values);
			// Resetting _quietlevel to null keeps a level computed for an earlier case from
			// carrying over into this one.
			G.GetField("_quietlevel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			return values;
		}

		private static ISetupContext Context()
		{
			// The context type is looked up by name in the setup assembly and created with
			// non-public constructors allowed.
			return (ISetupContext)Activator.CreateInstance(typeof(GlobalBase).Assembly.GetType("Setup.EnterpriseSetupContext"), true);
		}

		[Theory]
		[InlineData("Agility", false, false, 0)]
		[InlineData("/u Agility", true, false, 0)]
		[InlineData("-r Agility", false, true, 0)]
		[InlineData("/quiet Agility", false, false, 1)]
		[InlineData("/quiet:2 /u Agility", true, false, 2)]
		[InlineData("Agility /quiet=x", false, false, 1)]
		public void EachModeSetsActionInstanceAndQuietLevel(string commandLine, bool uninstall, bool upgrade, int quietLevel)
		{
			// Splitting on spaces turns "/quiet:2 /u" plus the instance name into three arguments.
			// A quiet value that is not a number, as in /quiet=x, still gives level 1.
			Parse(commandLine.Split(' '));
			var ctx = Context();
			LoadParameters(ctx);
			Assert.Equal(uninstall, ctx.DoUninstall);
			Assert.Equal(upgrade, ctx.DoUpgrade);
			Assert.Equal(!uninstall && !upgrade, ctx.DoInstall);
			Assert.Equal("Agility", ctx.Instance);
			Assert.Equal(quietLevel > 0, Quiet);
			Assert.Equal(quietLevel, QuietLevel);
		}

		[Fact]
		public void NamedValuesSplitAtFirstColonOrEqualsAndBareArgumentsJoin()
		{
			// "/DbServer:tcp:db,1433" splits only at its first colon, so the value keeps its own
			// colon and comma. A switch with no value maps to an empty string, which AsFlag reads
			// as true. An absent key such as "symlink" falls back to AsFlag's default.
			var values = Parse("/DbServer:tcp:db,1433", "-WebDir=C:\\web", "/RootDeployment", "one", "two");
			Assert.Equal("tcp:db,1433", values["DbServer"]);
			Assert.Equal("C:\\web", values["WebDir"]);
			Assert.Equal("", values["RootDeployment"]);
			Assert.Equal("one,two", values[null]);
			Assert.True(AsFlag(values["RootDeployment"]));
			Assert.True(AsFlag(values["symlink"], true));
		}

		[Fact]
		public void UninstallWithUpgradeIsRefused()
		{
			Parse("/u", "/r", "Agility");
			var e = Assert.Throws<ApplicationException>(() => LoadParameters(Context()));
			Assert.Contains("cannot specify both /u and /r", e.Message);
		}

		[Fact]
		public void FlagWithAValueThatIsNoBoolThrows()
		{
			Parse("/u:yes", "Agility");
			Assert.Throws<FormatException>(() => LoadParameters(Context()));
		}
	}
}
