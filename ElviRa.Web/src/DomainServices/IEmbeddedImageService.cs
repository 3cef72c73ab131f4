/*
 * Saves an uploaded HttpPostedFileBase against an asset oid token and returns the saved image's
 * key and URL.
 */
using System.Web;

namespace ElviRa.Web.DomainServices {
	public interface IEmbeddedImageService {
		ISavedImageInfo SaveImage(string assetOidToken, HttpPostedFileBase file);
	}
}
