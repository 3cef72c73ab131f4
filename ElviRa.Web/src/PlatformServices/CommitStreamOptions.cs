/*
 * Supplies the CommitStream service's name, enablement and credentials, each read from application
 * settings on every access, for use when its authorization is built.
 */
using System;
using ElviRa.Utility;
using ElviRa.Web.Config;




namespace ElviRa.Web.PlatformServices
{
	public sealed class CommitStreamOptions : ServiceOptions, AuthorizationOptions
	{
		public string Name { get { return "CommitStream"; } }
		public bool UseGardezoOidc { get { return OidcKnownConfig.IsGARDEZOOidc; } }
		public string ServiceToken { get { return AppSettings.Platform.CommitStream.Token; } }
		public string BearerToken { get { return AppSettings.Platform.CommitStream.BearerToken; } }
		public string ClientId { get { return AppSettings.Platform.CommitStream.ClientId; } }
		public string ClientSecret { get { return AppSettings.Platform.CommitStream.ClientSecret; } }
		public Url IdentityUrl { get { return AppSettings.Platform.CommitStream.IdentityUrl; } }
		public bool IsEnabled { get { return AppSettings.Platform.CommitStream.Enabled; } }
		/// <summary>
		/// CommitStream has no app name configured, so this is always null.
		/// </summary>
		public string AppName { get { return null; } }
	}



	/// <summary>
	/// Signals missing configuration; the Web API exception handling maps it to a 404 with a
	/// localized message and does not log it.
	/// </summary>
	public class ConfigurationException : Exception
	{
		public ConfigurationException(string message) : base(message) { }
	}
}
