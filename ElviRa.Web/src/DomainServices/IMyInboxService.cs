/*
 * Reports two inbox integers: a total asset count and a plain count.
 */
namespace ElviRa.Web.DomainServices {
	public interface IMyInboxService {
		int GetTotalAssetCount();
		int GetCount();
	}
}
