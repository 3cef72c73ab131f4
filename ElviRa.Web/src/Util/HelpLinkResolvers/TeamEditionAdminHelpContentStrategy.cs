/*
 * Supplies one help content id, read once from license configuration at construction, and only for
 * the administration key. Resolve throws InvalidOperationException for any other key, or when that
 * configuration value is null.
 */
using System;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Util.HelpLinkResolvers
{
	public class TeamEditionAdminHelpContentStrategy : IHelpContentResolver
	{
		private readonly string _helpContentId;

		public TeamEditionAdminHelpContentStrategy(ILicenseManager licenseManager)
		{
			_helpContentId = licenseManager.GetConfigurationValue(ConfigurationKey.TeamStarterAdminHelp);
		}

		public string Resolve(string helpContentKey)
		{
			if (!IsResolvable(helpContentKey))
			{
				throw new InvalidOperationException("Invalid strategy for resolving help content.");
			}
			return _helpContentId;
		}

		public bool IsResolvable(string helpContentKey)
		{
			// An exact, case-sensitive string match on the whole key.
			return helpContentKey == "?v=administration" &&
			       _helpContentId != null;
		}
	}
}
