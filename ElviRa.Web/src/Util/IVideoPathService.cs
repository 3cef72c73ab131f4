/*
 * Returns a related video URL for a page id.
 */
namespace ElviRa.Web.Util
{
	public interface IVideoPathService
	{
		string RelatedVideoUrl(string pageId);
	}
}
