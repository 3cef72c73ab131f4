/*
 * Serves attachment hovers and uploads. Hover loads a hover view model by oid and renders it as a
 * partial view. Add passes the posted form to the attachment service and answers with JSON
 * describing the stored attachment.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class AttachmentController : IceNineController
    {
        private readonly IDatabase _database;
        private readonly IUrlResolver _urlResolver;
        private readonly IAttachmentService _attachmentService;

        public AttachmentController(IDatabase database, IUrlResolver urlResolver, IAttachmentService attachmentService)
        {
            _database = database;
            _urlResolver = urlResolver;
            _attachmentService = attachmentService;
        }

        [HttpGet]
        public ActionResult Hover(string oid)
        {
            // The lookup includes deleted records, so a hover over a deleted attachment still
            // renders.
            var attachment = _database.FindByIdIncludingDeleted<AttachmentHoverViewModel>(oid, null);
            return PartialView(attachment);
        }

        [HttpPost]
        public ActionResult Add(AttachmentFormModel attachmentModel)
        {
            var uploadedAttachment = _attachmentService.Add(attachmentModel);
            // The attachment's token is returned under the JSON key oid, together with the detail
            // path resolved for the same attachment.
            return new JsonNetResult(new { oid = uploadedAttachment.Token, url = _urlResolver.DetailPath(uploadedAttachment) });
        }
    }
}
