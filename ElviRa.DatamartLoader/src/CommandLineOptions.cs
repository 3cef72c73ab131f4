/*
 * Parses the command-line arguments into Options. When parsing throws or help is requested, it
 * prints any error message and the usage text, and then returns null.
 */
using System;
using Ookii.CommandLine;

namespace ElviRa.Morpheus {
	public class CommandLineOptions {
		public Options Parse( string[] args ) {
			var parser = new CommandLineParser<Options>();
			Options options = null;
			string parsingError = null;
			try {
				options = parser.Parse(args);
			}
			catch( Exception ex ) {
				parsingError = ex.Message;
			}
			if (parsingError != null || options.Help) {
				if (parsingError != null) {
					Console.WriteLine();
					Console.WriteLine(parsingError);
				}
				Console.WriteLine();
				Console.WriteLine(parser.Usage);
				return null;
			}
			return options;
		}
	}
}
