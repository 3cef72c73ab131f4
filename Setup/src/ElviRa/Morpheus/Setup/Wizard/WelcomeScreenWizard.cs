/*
 * Supplies the first setup step, which is always shown because PreActivate keeps the base default.
 * It uses the welcome form with the etl-none help image.
 */
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class WelcomeScreenWizard : BaseWizard
    {
        readonly WelcomeScreenContext _ctx;

        public WelcomeScreenWizard(FormInfo forminfo, WelcomeScreenContext context) : base(forminfo)
        {
            _ctx = context;
        }

        protected override BaseForm CreateForm()
        {
            return new WelcomeScreenForm(_forminfo)
            {
                HelpImageResourceName = "etl-none",
            };
        }
    }
}
