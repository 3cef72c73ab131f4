using ElviRa.Licensing.Managers;

namespace ElviRa.Licensing
{
	/// <summary>
	/// Extension methods to simplify the query syntax for <see cref="ElviRa.Licensing.LicensingSettings.IsLicensed"/>.
	/// <example>
	///		The following code snippets illustrate how to use these extension methods:
	///		<code lang="C#">
	///		<![CDATA[
	///		if ("IdeaList.Page".IsLicensed(LicenseDimension.Gadget)){
	///			// ...permit access to the licensed resources.
	///		} else {
	///			// ...prompt to update license or check for user entitlements.
	///		}
	///		]]>
	///		</code>
	///		<code lang="C#">
	///		<![CDATA[
	///		if ("CollectFromPerforceWorkspace".IsLicensed(LicenseDimension.Operation)){
	///			// ...permit access to the licensed resources.
	///		} else {
	///			// ...prompt to update license or check for user entitlements.
	///		}
	///		]]>
	///		</code>
	/// </example>
	/// </summary>
	public static class LicenseExtensions
	{
		/// <summary>
		/// Determines whether the application is licensed for a named feature.
		/// </summary>
		/// <param name="name">The name of the feature.</param>
		/// <param name="dimension">The license dimension to check</param>
		/// <returns></returns>
		public static bool IsLicensed(this string name, LicenseDimension dimension)
		{
			// Each call builds a new query; the result follows LicensingSettings.IsLicensed, so
			// either the manager or a licensed feature can grant the name.
			return LicensingSettings.IsLicensed(new LicenseQuery(dimension, name));
		}
	}
}
