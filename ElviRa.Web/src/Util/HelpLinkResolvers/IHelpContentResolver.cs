/*
 * IsResolvable reports whether Resolve can handle a given help content key.
 */
namespace ElviRa.Web.Util.HelpLinkResolvers
{
	public interface IHelpContentResolver
	{
		bool IsResolvable(string helpContentKey);
		string Resolve(string helpContentKey);
	}
}
