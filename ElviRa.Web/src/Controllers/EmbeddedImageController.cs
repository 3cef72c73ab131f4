/*
 * Accepts an embedded-image upload for an asset and answers with the stored image's absolute URL
 * and its key. It derives from Controller directly, so its authorization, collaborator, no-cache
 * and error-handling attributes are all declared here. ValidateInput(false) lets form values past
 * MVC's request validation.
 */
using System.Drawing;
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    [TrySkipIisCustomErrors]
    [ValidateInput(false)]
    [NoCache, RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0), AllowCollaboratorAccess(false, Order = 1)]
    [HandleAllExceptions(Order = 0), HandleDataError]
    public class EmbeddedImageController : Controller
    {
        private readonly IEmbeddedImageService _embeddedImageService;

        public EmbeddedImageController(IEmbeddedImageService embeddedImageService)
        {
            _embeddedImageService = embeddedImageService;
        }

        [HttpPost]
        [ValidateModelStateForIFrame, FileUploadErrorResponse]
        public FileUploadJsonResult Upload(EmbeddedImageForm form)
        {
            var savedImage = _embeddedImageService.SaveImage(form.OidToken, form.Image);
            // The service's URL is turned into a full URI, so the client receives an absolute
            // address.
            var url = new V1Url(savedImage.Url).FullUri.AbsoluteUri;
            return new FileUploadJsonResult { Data = new { url, savedImage.Key } };
        }
    }
}
