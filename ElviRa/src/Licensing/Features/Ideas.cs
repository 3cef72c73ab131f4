/*
 * Grants the Ideas asset types and menu items. With no Named entry, a Named query is never
 * licensed by this feature.
 */
using ElviRa.Contract;
using ElviRa.Licensing.Managers;

namespace ElviRa.Licensing.Features
{
	internal sealed class Ideas : FeatureBase
	{
		public Ideas()
		{
			_grantedLicenses.Add(LicenseDimension.AssetType, new[] { "Idea", "IdeaChangeSet", "IdeaStatus", "IdeaComment", "IdeaCategory", "IdeaForum", "IdeaUser", "IdeasUserCache" });
			_grantedLicenses.Add(LicenseDimension.MenuItem, new[] { "IdeasListPage", "IdeaForumListPage", "IdeaUserListPage", "MainMenu.Admin.Ideas" });
		}
	}
}
