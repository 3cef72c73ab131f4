/*
 * Checks an uploaded file and stores it as a new Attachment asset attached to the asset whose
 * token the form carries, then returns the Momentless form of the saved Oid. The list of refused
 * content types is read from configuration once, when the type is first used, and every instance
 * shares it.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Utility;

namespace ElviRa.Web.DomainServices {
    public class AttachmentService : IAttachmentService {
        private readonly IServices _services;
        private readonly IMetaModel _meta;

        /// <summary>Content types known to cause problems; used for basic attachment sanitation.</summary>
        private static readonly ISet<string> UnsafeTypes = new HashSet<string>(
            Configuration.GetString("UnsafeAttachmentContentTypes", "").Split(','),
            System.StringComparer.OrdinalIgnoreCase);

        public AttachmentService(IServices services, IMetaModel meta) {
            _services = services;
            _meta = meta;
        }

        public Oid Add(AttachmentFormModel attachmentModel) {
            var file = attachmentModel.File;

            // A missing file, a zero-byte file, or a content type listed in UnsafeTypes (compared
            // case-insensitively) is refused before any asset is created.
            if(file == null || file.ContentLength == 0 || UnsafeTypes.Contains(file.ContentType)) {
                throw new DataException("Violation'UploadInvalidFile");
            }

            IAssetType attachmentType = _meta.GetAssetType("Attachment");
            Asset attachment = _services.GetNewAsset(attachmentType, Oid.FromToken(attachmentModel.Asset, _meta));

            attachment.SetAttributeValue(attachmentType.GetAttributeDefinition("Name"), attachmentModel.Name);
            attachment.SetAttributeValue(attachmentType.GetAttributeDefinition("Category"), attachmentModel.Category);
            attachment.SetAttributeValue(attachmentType.GetAttributeDefinition("Description"), attachmentModel.Description);
            // Path.GetFileName drops any directory part the client sent, so only a bare name such
            // as report.pdf is stored.
            attachment.SetAttributeValue(attachmentType.GetAttributeDefinition("Filename"), Path.GetFileName(file.FileName));
            attachment.SetAttributeValue(attachmentType.GetAttributeDefinition("ContentType"), file.ContentType);
            attachment.SetAttributeValue(attachmentType.GetAttributeDefinition("Content"), file.InputStream);

            // ChangeComment from the form is passed to Save along with the asset.
            var token = _services.Save(attachment, attachmentModel.ChangeComment);

            return token.Momentless;
        }
    }
}
