/*
 * Welcome step that shows a WelcomeScreenForm with the setup-only help image and keeps every
 * default BaseWizard behaviour for activating and proceeding.
 */
namespace ElviRa.Setup.Wizard
{
	public class WelcomeScreenWizard : BaseWizard
	{
		private readonly ISetupContext _ctx;

		public WelcomeScreenWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
		{
			_ctx = ctx;
		}

		protected override BaseForm CreateForm()
		{
			return new WelcomeScreenForm(_forminfo)
			                                            {
				                                            HelpImageResourceName = "setup-only"
			                                            };
		}
	}
}
