/*
 * Check box page asking whether to create a sample project, shown only on a fresh install. The
 * choice round-trips through EnterpriseSetupBase.LoadSampleData, loaded into the box on activation
 * and stored back on proceed.
 */
using ElviRa.Setup;
using ElviRa.Setup.Wizard;
namespace Setup {
	public class SampleDataWizard : BaseWizard {
		public SampleDataWizard(FormInfo forminfo) : base(forminfo) {
		}

		private CheckBoxForm Form {
			get { return (CheckBoxForm) this._window; }
		}

		public override bool PreActivate() {
			return GlobalSetupBase.DoInstall;
		}

		#region implementation

		protected override BaseForm CreateForm() {
			return new CheckBoxForm(this._forminfo) {
					HeaderText = "Would you like to pre-load a sample project?",
					ExplanatoryText = "Yes, create a sample project.  This can assist you to quickly start using the features most valuable to you."
			};
		}

		protected override void ActivateForm() {
			Form.Value = EnterpriseSetupBase.LoadSampleData;
		}

		public override void Proceeded() {
			EnterpriseSetupBase.LoadSampleData = Form.Value;
		}
		#endregion
	}
}
