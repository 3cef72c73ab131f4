/*
 * Command-line options for the loader, bound by Ookii.CommandLine: optional positional table names
 * plus named switches for help, load mode, index creation, log cleanup and purge.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Ookii.CommandLine;

namespace ElviRa.Morpheus
{
    public class Options
    {
        public readonly string[] ImportsToDo;
        public enum Modes { Incremental, Full }
        public enum PurgeOptions { Force, DryRun }

        public Options([Optional, Description("Import only selected tables")] string[] Tables)
        {
            // An omitted argument arrives as null and becomes an empty array, so callers can test
            // with Any(); an empty array means every table is imported.
            ImportsToDo = Tables ?? new string[0];
        }

        [NamedCommandLineArgument("?"), Description("Print usage information")]
        public bool Help { get; private set; }

        /// <summary>
        /// When not given, this stays Incremental, the enum's first (zero) value.
        /// </summary>
        [NamedCommandLineArgument("mode"), Description("Full or Incremental. Defaults to Incremental.")]
        public Modes Mode { get; set; }

		[NamedCommandLineArgument("noindexes"), Description("Disables index and statistics creation")]
		public bool NoIndexes { get; set; }

	    [NamedCommandLineArgument("cleanlog"), Description("Marks all incomplete Dataloader runs in the log as aborted")]
		public bool CleanLog { get; set; }

	    [NamedCommandLineArgument("purge"), Description("Permanently deletes old data from the datamart. Use 'Force' to actually delete data, or 'DryRun' to see what would be deleted without actually deleting it.")]
	    public PurgeOptions? Purge { get; set; }
    }
}
