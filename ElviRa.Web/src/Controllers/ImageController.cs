/*
 * Serves stored images by oid and accepts image uploads, returning JSON with the new image's URL
 * and oid. The URL helper extensions build links to the Show action and fall back to fixed
 * placeholder images when no oid is given. Each helper has overloads for MVC's UrlHelper and for
 * Helpers.IUrlHelper.
 */
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using Image = ElviRa.Web.DomainServices.Image;
using MvcContrib;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// ValidateInput(false) turns off ASP.NET request validation for every action on this
    /// controller.
    /// </summary>
    [ValidateInput(false)]
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, AvoidLoginUI = true)]
    [HandleAllExceptions(Order = 0)]
    [HandleDataError]
    [HandleAssetMissingError]
    [HandleMetaError]
    [HandleArgumentError]
    [TrySkipIisCustomErrors]
    public class ImageController : Controller
    {
        private readonly IImageService _imageService;

        public ImageController(IImageService imageService)
        {
            _imageService = imageService;
        }

        [CacheFilter(HttpCacheability.Private)]
        public ImageResult Show(string imageOid)
        {
            // The service's Image supplies both the bytes and the content type used for the
            // response.
            Image image = _imageService.GetImage(imageOid);
            return new ImageResult(image.Blob, image.ContentType);
        }

        [HttpPost]
        [ValidateModelStateForIFrame]
        [FileUploadErrorResponse]
        [NoCache]
        public FileUploadJsonResult UploadImage(AvatarForm image)
        {
            // The uploaded image's oid is the Momentless token of the uploaded record. The
            // returned URL points at Show for that oid.
            string imageOid = _imageService.Upload(image.Content, image.ContentType).Momentless.Token;
            string imageUrl = Url.Action("Show", "Image", new { imageOid });
            return new FileUploadJsonResult { Data = new { url = imageUrl, oid = imageOid } };
        }
    }

    public static class ImageUrlHelperExtensions
    {
        /// <summary>
        /// Both placeholder paths are computed once, when the type initializes.
        /// </summary>
        private static readonly string NoMemberAvatar = PathHelpers.ImagePath("no_avatar.png");
        private static readonly string NoMascotUrl = PathHelpers.ImagePath("no_mascot.png");

        public static string Avatar(this UrlHelper url, string imageOid)
        {
            // When IsNotNull fails for the oid, the shared no-avatar image is used in place of a
            // Show URL.
            return imageOid.IsNotNull()
                   ? ImageUrl(url, imageOid)
                   : NoMemberAvatar;
        }

        public static string Avatar(this Helpers.IUrlHelper url, string imageOid)
        {
            return imageOid.IsNotNull()
                   ? ImageUrl(url, imageOid)
                   : NoMemberAvatar;
        }

        public static string ImageBaseUrl(this Helpers.IUrlHelper url)
        {
            // Builds the Show action URL with a null imageOid value.
            return ImageUrl(url, null);
        }

        private static string ImageUrl(Helpers.IUrlHelper url, string imageOid)
        {
            return url.Action("Show", "Image", new { imageOid });
        }

        private static string ImageUrl(UrlHelper url, string imageOid)
        {
            return url.Action("Show", "Image", new { imageOid });
        }

        public static string Mascot(this UrlHelper url, string imageOid)
        {
            // A delegate is passed so that the Show URL is built only when an oid is present.
            return MascotUrl(imageOid, () => ImageUrl(url, imageOid));
        }

        public static string Mascot(this Helpers.IUrlHelper url, string imageOid)
        {
            return MascotUrl(imageOid, () => ImageUrl(url, imageOid));
        }

        private static string MascotUrl(string imageOid, System.Func<string> mascotUrl)
        {
            return imageOid.IsNotNull()
                   ? mascotUrl()
                   : NoMascotUrl;
        }
    }
}
