/*
 * Maps keys to help links, and ContainsKey reports whether a key is present.
 */
namespace ElviRa.Web.Util.HelpLinkRepositories
{
	public interface IHelpContentRepository
	{
		string FindLink(string key);
		bool ContainsKey(string key);
	}
}
