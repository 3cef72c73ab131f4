/*
 * An upload gadget whose form carries a checkbox for whether new ideas start as pending; the
 * setting is read from and written to the innovations connector. The checkbox ID is created once,
 * kept in Parameters and carried in the form URL. On upload, ProcessFile reads the checkbox from
 * the request and sends the state through the connector. The file itself is not used, and
 * RenderProcessResult then shows a success message.
 */
using System.Web;
using ElviRa.Domain.Ideas;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
	public class IdeasSecurityUploadGadget : UploadGadgetBase
	{
		private string _checkbox;

		private string CheckBox {
			// Uses the cached ID first, then the CheckBox parameter. Failing both, it makes a
			// unique ID and writes it back to Parameters, so later reads return the same ID.
			get { return _checkbox ?? (_checkbox = (string)Parameters["CheckBox"]?? (string)(Parameters["CheckBox"] = UniqueID())); }
		}

		protected IdeasConfig Config {
			// Resolved from the locator on each access; it is not cached.
			get { return Locator.Resolve<IdeasConfig>(); }
		}

		private InnovationsConnector _connector;
		protected InnovationsConnector Connector {
			// Created on first use against the configured URL and reused afterwards.
			get { return _connector ?? (_connector = new InnovationsConnector(Config.Url)); }
		}

		protected override string UploadButtonTextTag {
			get { return "ConfigureInnovations'ConfigureInitialStatus"; }
		}

		protected override ICompositeRenderable RenderFrame() {
			V1Div container = new V1Div();
			AddStandardAttributes(container);
			container.AddClass("fieldset-container");
			V1Fieldset body = new V1Fieldset();
			body.Legend.Text = Localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'LegendText");
			body.Add(BuildResizingIFrame());
			container.Add(body);
			return container;
		}

		public override void PrependToForm(V1Element form) {
			form.AddControl("<p>", OptionHeadingMessage, "</p>");
			// The box starts checked according to the connector's current setting, and the label
			// targets it through its ID.
			V1CheckBox pendingMethodCheckBox = new V1CheckBox(ScriptSite){Checked = InitialStatusIsPending, ID = CheckBox};
			pendingMethodCheckBox.ClickHandler = "V1Next.Gadgets.ConfigureInnovations.SetInitialStatusPending(this)";
			V1Label pendingMethodLabel = new V1Label { Text = PendingOptionMessage, For = pendingMethodCheckBox.ID };
			form.AddControl(pendingMethodCheckBox, pendingMethodLabel, "<br>");
		}

		private string OptionHeadingMessage {
			get { return Localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'OptionHeadingMessage"); }
		}

		private string PendingOptionMessage {
			get { return Localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'PendingOptionMessage"); }
		}

		private bool? _initialStatusIsPending;
		private bool InitialStatusIsPending {
			// Fetched from the connector once and then cached. ProcessFile overwrites the cache,
			// so the write that follows sends the posted state.
			get { return (_initialStatusIsPending ?? (_initialStatusIsPending = Connector.GetInitialStatusPending(Config.Secret))).Value; }
		}

		protected override void ProcessFile(HttpPostedFile file) {
			// A checkbox posts its field only when checked, so an absent field turns the pending
			// status off.
			bool filterStatus = HttpContext.Current.Request[CheckBox] != null;

			_initialStatusIsPending = filterStatus;
			Connector.SetInitialStatusPending(Config.Secret, InitialStatusIsPending);
		}

		protected override IRenderable RenderProcessResult() {
			return new V1Div {Localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'SaveSuccessful")};
		}

		protected override V1Url BuildFormUrl(string fileboxid) {
			// Adds the checkbox ID under the same CheckBox key that the CheckBox property looks up
			// in Parameters.
			V1Url url = base.BuildFormUrl(fileboxid);
			url.SetParameter("CheckBox", CheckBox);
			return url;
		}
	}
}
