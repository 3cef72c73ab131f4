/*
 * Lists the two notification feed formats: RSS and ATOM.
 */
namespace ElviRa.Web.Feed {
	public enum NotificationFeedType {
		RSS, ATOM
	}
}
