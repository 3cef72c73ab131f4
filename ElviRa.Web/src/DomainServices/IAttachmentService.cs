/*
 * Adds an attachment from a form model and returns an Oid.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices;

public interface IAttachmentService
{
    Oid Add(AttachmentFormModel attachmentDto);
}
