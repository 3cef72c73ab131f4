/*
 * Uploads the ideas privacy policy through the connector. If a policy is enabled, the form shows a
 * link that opens a preview through the connector's proxy URL and passes the activation secret;
 * otherwise it shows a not-set message. A remove button follows the base buttons and is enabled
 * only when a policy is enabled. Whether a policy is enabled is asked of the connector once and
 * cached, and ProcessFile clears that cache so later rendering reflects the upload.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using ElviRa.Domain.Ideas;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {

	public class IdeasPrivacyPolicyUploadGadget : UploadGadgetBase {
		private InnovationsConnector _connector;
		/// <summary>
		/// Null means not yet fetched, not false.
		/// </summary>
		private bool? _isPrivacyPolicyEnabled;
		private bool _uploadedPrivacyPolicy;

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Overrides can use config.")]
		protected IdeasConfig Config {
			get {
				return Locator.Resolve<IdeasConfig>();
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Overrides can use connector."),]
		protected InnovationsConnector Connector {
			get {
				return _connector ?? (_connector = new InnovationsConnector(Config.Url));
			}
		}

		protected override string UploadButtonTextTag {
			get { return "ConfigureInnovations'UploadPrivacyPolicy"; }
		}

		/// <summary>
		/// Wraps the resizing iframe in a legend-labelled fieldset inside a div that carries the
		/// standard gadget attributes.
		/// </summary>
		protected override ICompositeRenderable RenderFrame() {
			var div = new V1Div();
			AddStandardAttributes(div);
			div.AddClass("fieldset-container");
			var fieldset = new V1Fieldset();
			fieldset.Legend.Text = Localizer.Resolve("ConfigureInnovations'UploadPrivacyPolicy'LegendText");
			fieldset.Add(BuildResizingIFrame());
			div.Add(fieldset);
			return div;
		}

		public override void PrependToForm(V1Element form)
		{
			IRenderable currentPolicy;

			if (IsPrivacyPolicyEnabled) {
				var link = new V1Link {
					Href = "javascript:void(0);",
					Text = Localizer.Resolve("ConfigureInnovations'UploadPrivacyPolicy'ViewPrivacyPolicy")
				};
				ScriptSite.Uses("JALVERIA.Html.Window");
				// The secret is passed to OpenPreview under the activationCode key.
				var hashTable = new System.Collections.Hashtable {
					{"activationCode", Config.Secret}
				};
				var onClickScript = Web.ScriptSite.FormatScript("JALVERIA.Html.Window.OpenPreview(#,event,#);", Connector.PrivacyPolicyProxyUrl(), hashTable);
				link.Attributes.Add("onclick", onClickScript);
				currentPolicy = link;
			} else {
				currentPolicy =
					new V1Container { Localizer.Resolve("ConfigureInnovations'UploadPrivacyPolicy'NotSet") };
			}

			var div = new V1Div { Localizer.Resolve("ConfigureInnovations'UploadPrivacyPolicy'Current"), currentPolicy };
			form.AddControl(div, "<br>");
		}

		private bool IsPrivacyPolicyEnabled {
			// The first read calls the connector. Later reads reuse the cached answer until
			// ProcessFile clears it.
			get { return (bool)(_isPrivacyPolicyEnabled ?? (_isPrivacyPolicyEnabled = Connector.IsPrivacyPolicyEnabled(Config.Secret))); }
		}

		protected override void ProcessFile(HttpPostedFile file)
		{
			// Only a non-empty file is uploaded and marks the result as successful.
			if (file != null && file.ContentLength > 0)
			{
				Connector.UploadPrivacyPolicy(Config.Secret, file);
				_uploadedPrivacyPolicy = true;
			}
			// Cleared even when no file was sent, so the next read asks the connector again.
			_isPrivacyPolicyEnabled = null;
		}

		/// <summary>
		/// Null when nothing was uploaded, so no message appears.
		/// </summary>
		protected override IRenderable RenderProcessResult() {
			return _uploadedPrivacyPolicy ? new V1Div { Localizer.Resolve("ConfigureInnovations'UploadPrivacyPolicy'SaveSuccessful") } : null;
		}

		protected override IEnumerable<FluffyButton> GetFormButtons(string formid) {
			foreach (var button in BaseFormButtons(formid)) {
				yield return button;
			}

			var removeBtn = new FlexibleButton(Localizer.Resolve("Button'Remove Ideas Privacy Policy"));
			removeBtn.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.RemovePrivacyPolicy(#);", ID);
			// Removal is offered only while a policy is enabled.
			removeBtn.Enabled = IsPrivacyPolicyEnabled;
			yield return removeBtn;
		}

		/// <summary>
		/// Base access from inside the iterator above would give unverifiable code, so the base
		/// call is wrapped here.
		/// </summary>
		private IEnumerable<FluffyButton> BaseFormButtons(string formid) {
			return base.GetFormButtons(formid); ;
		}
	}
}
