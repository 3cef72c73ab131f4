/*
 * Lets a user choose whether ideas terms of use are required and upload the terms document. The
 * form shows two radios sharing one group name. That name is kept in Parameters and added to the
 * form URL, so ProcessFile can read the chosen value from the posted request. The terms status is
 * fetched once from the connector and cached. It decides which radio is checked, whether the view
 * link appears, and whether the upload box is disabled. ProcessFile sends the choice and the file
 * together and then updates the cache.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using ElviRa.Domain.Ideas;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
	public class IdeasTermsOfUseUploadGadget : UploadGadgetBase {
		private string _radioGroup;
		private InnovationsConnector _connector;
		/// <summary>
		/// Null means not yet fetched from the connector.
		/// </summary>
		private TermsOfUseStatus? _termsStatus;

		private string RadioGroup {
			// The group name comes from the cached field first, then Parameters["RadioGroup"],
			// then a fresh UniqueID stored back into Parameters. This way later reads and
			// BuildFormUrl on this instance all use the same name.
			get { return _radioGroup ?? (_radioGroup = (string) Parameters["RadioGroup"] ?? (string) (Parameters["RadioGroup"] = UniqueID())); }
		}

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
			get { return "ConfigureInnovations'UploadTermsOfUse"; }
		}

		protected override ICompositeRenderable RenderFrame() {
			var div = new V1Div();
			AddStandardAttributes(div);
			div.AddClass("fieldset-container");
			var fieldset = new V1Fieldset();
			fieldset.Legend.Text = Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'LegendText");
			fieldset.Add(BuildResizingIFrame());
			div.Add(fieldset);
			return div;
		}

		public override void PrependToForm(V1Element form) {
			form.AddControl("<p>", OptionHeadingMessage, "</p>");

			var notRequiredRadio = new V1Radio {
				Checked = TermsAreNotRequired
			};

			var requiredRadio = new V1Radio {
				Checked = TermsAreRequired
			};

			// The radio values are the enum names, so Helper.ToEnum in ProcessFile can turn the
			// posted value back into a status.
			notRequiredRadio.Attributes.Add("value", TermsOfUseStatus.NotRequired.ToString());
			requiredRadio.Attributes.Add("value", TermsOfUseStatus.Required.ToString());

			notRequiredRadio.Attributes.Add("onclick", "V1Next.Gadgets.ConfigureInnovations.SetTermsNotRequired(this)");
			requiredRadio.Attributes.Add("onclick", "V1Next.Gadgets.ConfigureInnovations.SetTermsRequired(this)");

			// The shared name makes the radios mutually exclusive and posts the selected value
			// under the group name.
			requiredRadio.Name = notRequiredRadio.Name= RadioGroup;

			var notReqLabel = new V1Label { Text = NoOptionMessage, For = notRequiredRadio.ID };
			var reqLabel = new V1Label { Text = YesOptionMessage, For = requiredRadio.ID };

			form.AddControl(notRequiredRadio, notReqLabel, "<br>", requiredRadio, reqLabel, "<br>");
			IRenderable currentPolicy;

			// The view link appears only for Required. Any other status shows the not-set message.
			if (TermsStatus == TermsOfUseStatus.Required) {
				var link = new V1Link {
					Href = "javascript:void(0);",
					Text = Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'ViewTermsOfUse")
				};
				ScriptSite.Uses("JALVERIA.Html.Window");
				var hashTable = new System.Collections.Hashtable {
					{"activationCode", Config.Secret}
				};
				var onClickScript = Web.ScriptSite.FormatScript("JALVERIA.Html.Window.OpenPreview(#,event,#);", Connector.TermsOfUseProxyUrl(), hashTable);
				link.Attributes.Add("onclick", onClickScript);
				currentPolicy = link;
			}
			else
			{
				currentPolicy = new V1Container { Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'NotSet") };
			}

			var div = new V1Div { Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'Current"), currentPolicy };
			form.AddControl(div, "<br>");
		}

		private TermsOfUseStatus TermsStatus {
			// The connector is called once per instance. ProcessFile overwrites the cache with the
			// status it just saved.
			get { return (TermsOfUseStatus)(_termsStatus ?? (_termsStatus = Connector.GetTermsOfUseStatus(Config.Secret))); }
		}

		private bool TermsAreNotRequired {
			get { return TermsStatus == TermsOfUseStatus.NotRequired; }
		}

		private bool TermsAreRequired {
			get { return TermsStatus == TermsOfUseStatus.Required; }
		}

		private string OptionHeadingMessage {
			get { return Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'OptionHeadingMessage"); }
		}

		private string NoOptionMessage {
			get { return Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'NoOptionMessage"); }
		}

		private string YesOptionMessage {
			get { return Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'YesOptionMessage"); }
		}

		protected override bool UploadBoxIsDisabled {
			// The upload box is enabled only while the stored status is Required.
			get { return TermsStatus != TermsOfUseStatus.Required; }
		}

		protected override void ProcessFile(HttpPostedFile file) {

			TermsOfUseStatus newTermsStatus;
			// Reads the posted radio value by group name, with NotRequired passed as the default.
			Helper.ToEnum(HttpContext.Current.Request[RadioGroup], out newTermsStatus, TermsOfUseStatus.NotRequired);
			// Unlike the other upload gadgets, this one checks no file here. The status and
			// whatever file was passed go to the connector in one call, so choosing NotRequired is
			// saved without an upload.
			Connector.SetTermsOfUseStatus(Config.Secret, newTermsStatus, file);
			_termsStatus = newTermsStatus;
		}

		protected override IRenderable RenderProcessResult()
		{
			// Reports success whenever processing has run, whether or not a file was sent.
			return new V1Div { Localizer.Resolve("ConfigureInnovations'UploadTermsOfUse'SaveSuccessful") };
		}

		/// <summary>
		/// Adds the group name to the form URL, so the posted request and the rendered radios use
		/// the same name.
		/// </summary>
		protected override V1Url BuildFormUrl(string fileboxid) {
			var url = base.BuildFormUrl(fileboxid);
			url.SetParameter("RadioGroup", RadioGroup);
			return url;
		}
	}
}
