/*
 * Base for the ideas logo upload gadgets. Subclasses supply localization tags, a section name, a
 * preview URL and a custom-image check. This class renders the note, the label and the current
 * logo above the upload form, frames the form in a resizing iframe, and appends a remove button
 * after the base buttons. Config is resolved on every access, while the connector is built once
 * per instance from the config URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Web.UI;
using ElviRa.Domain.Ideas;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Util;
namespace ElviRa.Web.Gadgets {
	public abstract class IdeasImageUploadGadget : UploadGadgetBase {
		private InnovationsConnector _connector;

		protected abstract string LogoLabelTag { get; }
		protected abstract string NoteTag { get; }
		protected abstract string Section { get; }
		protected abstract string LogoUrl { get; }
		protected abstract bool IsCustomImage { get; }

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Overrides can use config.")]
		protected IdeasConfig Config {
			get { return Locator.Resolve<IdeasConfig>(); }
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Overrides can use connector."),]
		protected InnovationsConnector Connector {
			// Created on first use, so a config URL change after that point does not reach an
			// existing instance.
			get { return _connector ?? (_connector = new InnovationsConnector(Config.Url)); }
		}

		public override void PrependToForm(V1Element form) {
			form.AddControl(new V1Element(HtmlTextWriterTag.Em) { Localizer.Resolve(NoteTag) },
				new V1BR(),
				Localizer.Resolve(LogoLabelTag),
				new V1Div("logo-container") { GetLogoImage() });
		}

		protected virtual IRenderable GetLogoImage() {
			// The tick suffix makes each render's URL unique, so the browser loads the current
			// logo instead of a cached copy.
			return new V1Image(LogoUrl + "?cache-bust=" + DateTime.UtcNow.Ticks);
		}

		protected override ICompositeRenderable RenderFrame() {
			var div = new V1Div() { BuildResizingIFrame() };
			AddStandardAttributes(div);
			return div;
		}

		protected override IEnumerable<FluffyButton> GetFormButtons(string formid) {
			foreach(var button in BaseFormButtons(formid)) {
				yield return button;
			}

			var removeBtn = new FlexibleButton(Localizer.Resolve("Button'Remove Custom Ideas Logo"));
			// Example: Section "Header" yields RemoveHeaderImage(#), with # filled by the gadget
			// ID.
			removeBtn.OnClick = Web.ScriptSite.FormatScript(string.Format("V1Next.Gadgets.ConfigureInnovations.Remove{0}Image(#);", Section), ID);
			// Disabled while no custom image is set.
			removeBtn.Enabled = IsCustomImage;
			yield return removeBtn;
		}
		/// <summary>
		/// Base access from inside an iterator body gives unverifiable code, so the base call is
		/// wrapped in this plain method.
		/// </summary>
		private IEnumerable<FluffyButton> BaseFormButtons(string formid) {
			return base.GetFormButtons(formid); ;
		}

		protected override string UploadButtonTextTag {
			get { return "Button'Upload Custom Ideas Logo"; }
		}
	}
}
