/*
 * Saves an uploaded file against an asset token and returns a key, a temporary flag and a URL.
 */
namespace ElviRa.Web.Models {
	using System.Web;
	using ElviRa.Web.DomainServices;

	public interface IEmbeddedImageService {
		ISavedImageInfo SaveImage(string assetOidToken, HttpPostedFileBase uploadedFile);
	}
}
