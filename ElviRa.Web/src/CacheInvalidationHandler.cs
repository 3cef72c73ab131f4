/*
 * Event callback signature taking a sender and CacheInvalidationArgs.
 */
namespace ElviRa.Web {
	public delegate void CacheInvalidationHandler(object sender, CacheInvalidationArgs args);
}
