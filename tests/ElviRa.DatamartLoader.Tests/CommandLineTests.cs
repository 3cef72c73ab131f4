/*
 * Checks the datamart loader's command line. Help and bad arguments write to captured console
 * output and return 0, and each option string parses into a job's mode, index and log flags, purge
 * choice and table list. Test strings go through Loader.Split, and the expected table list is
 * split the same way.
 */
using ElviRa.Morpheus;
using Xunit;

namespace ElviRa.DatamartLoader.Tests
{
	public class CommandLineTests
	{
		[Fact]
		public void HelpPrintsTheUsageAndEndsWithZero()
		{
			string output;
			Assert.Equal(0, Loader.Main("-?", out output));
			Assert.Contains("-mode", output);
			Assert.Contains("-purge", output);
		}

		/// <summary>
		/// An empty string gives the defaults: incremental mode, no flags, no purge, no tables.
		/// </summary>
		[Theory]
		[InlineData("", Options.Modes.Incremental, false, false, null, "")]
		[InlineData("-mode Full", Options.Modes.Full, false, false, null, "")]
		[InlineData("Dim.Member Fact.Epic", Options.Modes.Incremental, false, false, null, "Dim.Member Fact.Epic")]
		[InlineData("-noindexes", Options.Modes.Incremental, true, false, null, "")]
		[InlineData("-cleanlog", Options.Modes.Incremental, false, true, null, "")]
		[InlineData("-purge DryRun", Options.Modes.Incremental, false, false, Options.PurgeOptions.DryRun, "")]
		[InlineData("-purge Force", Options.Modes.Incremental, false, false, Options.PurgeOptions.Force, "")]
		public void EachJobIsReadFromItsArguments(string args, Options.Modes mode, bool noIndexes, bool cleanLog, Options.PurgeOptions? purge, string tables)
		{
			var options = new CommandLineOptions().Parse(Loader.Split(args));
			Assert.Equal(mode, options.Mode);
			Assert.Equal(noIndexes, options.NoIndexes);
			Assert.Equal(cleanLog, options.CleanLog);
			Assert.Equal(purge, options.Purge);
			Assert.Equal(Loader.Split(tables), options.ImportsToDo);
		}

		/// <summary>
		/// An unknown switch and an unknown mode value both name the bad text, print the usage and
		/// still end with 0.
		/// </summary>
		[Theory]
		[InlineData("-bogus", "bogus")]
		[InlineData("-mode Partial", "Partial")]
		public void ABadArgumentPrintsTheErrorAndTheUsageAndRunsNothing(string args, string named)
		{
			string output;
			Assert.Equal(0, Loader.Main(args, out output));
			Assert.Contains(named, output);
			Assert.Contains("Usage:", output);
		}
	}
}
