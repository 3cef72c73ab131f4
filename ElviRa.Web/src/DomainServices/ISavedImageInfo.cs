/*
 * Key and URL of an image saved through the embedded image service.
 */
namespace ElviRa.Web.DomainServices {
	public interface ISavedImageInfo {
		string Key { get; }
		string Url { get; }
	}
}
