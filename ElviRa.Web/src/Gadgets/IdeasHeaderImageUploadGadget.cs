/*
 * Header variant of the ideas logo upload gadget. It supplies header tags and the "Header" section
 * name, routes preview, custom-check and upload calls to the connector's header methods, and keeps
 * the base preview image.
 */
using System.Web;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
	public class IdeasHeaderImageUploadGadget : IdeasImageUploadGadget {
		private bool _uploadedLogo;

		protected override string LogoLabelTag {
			get { return "ConfigureInnovations'HeaderImageLogoLabel"; }
		}

		protected override string NoteTag {
			get { return "ConfigureInnovations'HeaderImageUploadNote"; }
		}

		protected override string Section {
			get { return "Header"; }
		}

		protected override string LogoUrl {
			get { return Connector.PreviewHeaderLogoUrl(); }
		}

		protected override bool IsCustomImage {
			get { return Connector.IsHeaderLogoCustom(Config.Secret); }
		}

		protected override void ProcessFile(HttpPostedFile file) {
			// A missing or zero-length file skips the upload. The flag is set only after the
			// connector call returns, and RenderProcessResult uses it to show the success message.
			if(file == null || file.ContentLength <= 0) {
				return;
			}

			Connector.UploadHeaderLogo(Config.Secret, file);

			_uploadedLogo = true;
		}

		protected override IRenderable RenderProcessResult() {
			return _uploadedLogo ? new V1Div { Localizer.Resolve("CustomIdeasLogoUpload'Successful") } : null;
		}
	}
}
