/*
 * Footer variant of the ideas logo upload gadget. It supplies footer label and note tags, and the
 * "Footer" section name that the remove-button script is built from. Preview, custom-check and
 * upload calls go to the connector's footer methods. When no custom footer logo is set, a
 * missing-image message is shown instead of the preview image.
 */
using System.Web;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
namespace ElviRa.Web.Gadgets
{
	public class IdeasFooterImageUploadGadget : IdeasImageUploadGadget {
		private bool _uploadedLogo;

		protected override string LogoLabelTag {
			get { return "ConfigureInnovations'FooterImageLogoLabel"; }
		}

		protected override string NoteTag {
			get { return "ConfigureInnovations'FooterImageUploadNote"; }
		}

		protected override string Section {
			get { return "Footer"; }
		}

		protected override string LogoUrl {
			get { return Connector.PreviewFooterLogoUrl(); }
		}

		protected override bool IsCustomImage {
			get { return Connector.IsFooterLogoCustom(Config.Secret); }
		}

		protected override void ProcessFile(HttpPostedFile file) {
			// An absent or empty post is ignored, which leaves _uploadedLogo false so no success
			// message renders.
			if(file == null || file.ContentLength <= 0) {
				return;
			}

			Connector.UploadFooterLogo(Config.Secret, file);

			_uploadedLogo = true;
		}

		protected override IRenderable RenderProcessResult() {
			// Null when nothing was uploaded, so no result block is shown.
			return _uploadedLogo ? new V1Div { Localizer.Resolve("CustomIdeasLogoUpload'Successful") } : null;
		}

		protected override IRenderable GetLogoImage() {
			if(!IsCustomImage) {
				return new V1Container { Localizer.Resolve("ConfigureInnovations'FooterImageUploadMissing") };
			}
			return base.GetLogoImage();
		}
	}
}
