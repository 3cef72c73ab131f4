/*
 * Check box page for the analytics and guidance feature, shown on install or upgrade. ActivateForm
 * copies EnterpriseSetupBase.FeatureGuidanceEnabled into the box and Proceeded copies it back, so
 * revisiting the page shows the last choice.
 */
using ElviRa.Setup;
using ElviRa.Setup.Wizard;
namespace Setup {
	public class FeatureGuidanceWizard : BaseWizard {
		public FeatureGuidanceWizard(FormInfo forminfo) : base(forminfo) {
		}

		private CheckBoxForm Form {
			get { return (CheckBoxForm) this._window; }
		}

		public override bool PreActivate() {
			return (GlobalSetupBase.DoInstall || GlobalSetupBase.DoUpgrade);
		}

		protected override BaseForm CreateForm() {
			return new CheckBoxForm(this._forminfo) {
					HeaderText = "Enable the analytics and guidance feature",
					ExplanatoryText = "Allow the application to provide personalized feature guidance by tracking anonymous usage data"
			};
		}

		protected override void ActivateForm() {
			Form.Value = EnterpriseSetupBase.FeatureGuidanceEnabled;
		}

		public override void Proceeded() {
			EnterpriseSetupBase.FeatureGuidanceEnabled = Form.Value;
		}

	}
}
