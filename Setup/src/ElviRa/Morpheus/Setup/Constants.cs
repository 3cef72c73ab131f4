/*
 * Fixed names shared across setup: the mutex identifier, display names, the application executable
 * and the uninstall registry key under which each installed instance is a subkey. The three
 * database type labels also live here; the setup code appends them to registry keys, derived names
 * and value names.
 */
namespace ElviRa.Morpheus.Setup
{
	public class Constants
	{
		public static readonly string MutexId = @"ElviRa.DatamartLoader.Setup.F1C92B5FAFD14AD9A4868E352A261C04";
		public static readonly string CompanyName = @"ElviRa";
		public static readonly string AppName = "DatamartLoader";
		public static readonly string AppCompleteName = "Agility Datamart Loader";
		
		public static readonly string SetupName = @"Setup";
		public static readonly string SetupCompleteName = @"Agility Datamart Loader Setup";

		public static readonly string AppKeyFileName = "ElviRa.DatamartLoader.exe";

		/// <summary>
		/// InstanceManager enumerates the subkeys of this key, and NewInstance appends "\" plus the
		/// instance name to form its own key.
		/// </summary>
		public static readonly string UninstallKey = @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ElviRa.DatamartLoader";

		/// <summary>
		/// These labels become the Type of DatabaseParameters and prefix registry value names. For
		/// example, Type "Datamart" plus "DbServer" reads the value DatamartDbServer.
		/// </summary>
		public static readonly string Enterprise = "Enterprise";
		public static readonly string Analytics = "Analytics";
		public static readonly string Datamart = "Datamart";

		public static readonly string Ultimate = "Ultimate";
	}
}
