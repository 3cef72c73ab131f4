/*
 * Supplies every text for the form that edits the ideas confirmation email. Subject, Top, Bottom
 * and the reset flag come from a dictionary fetched from the remote innovations service. Localized
 * labels and button captions come from the localizer. The connector and the dictionary are created
 * lazily and then kept for the life of the instance, so reading several email fields costs one
 * fetch.
 */
using System.Collections;
using ElviRa.Domain.Ideas;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ConfigureIdeasConfirmationEmailController : IConfigureIdeasConfirmationEmailController
    {
        private readonly ILocalizer _localizer;
        private InnovationsConnector _connector;
        private IDictionary _confirmationEmail;

        public ConfigureIdeasConfirmationEmailController(IdeasConfig config, ILocalizer localizer)
        {
            Config = config;
            _localizer = localizer;
        }

        protected IdeasConfig Config { get; private set; }

        private InnovationsConnector Connector
        {
            // Created only when an email field is first read, so a caller that reads only the
            // localized labels never builds a connector.
            get { return _connector ?? (_connector = new InnovationsConnector(Config.Url)); }
        }

        private IDictionary ConfirmationEmail
        {
            get
            {
                // Fetched with Config.Secret and cached, so remote changes made after the first
                // read are not seen by this instance. If the fetch returns null, the next read
                // fetches again.
                return _confirmationEmail ?? (_confirmationEmail = Connector.GetConfirmationEmail(Config.Secret));
            }
        }

        public string Subject
        {
            // Direct cast: a value that is not a string throws InvalidCastException.
            get { return (string)ConfirmationEmail["Subject"]; }
        }

        public string Top
        {
            get { return (string)ConfirmationEmail["Top"]; }
        }

        public string Bottom
        {
            get { return (string)ConfirmationEmail["Bottom"]; }
        }

        public bool IsResetButtonEnabled
        {
            // Reset is offered only when the stored email differs from the default one. The
            // "IsDefault" value must be a boxed bool, or the unboxing throws.
            get { return !(bool)ConfirmationEmail["IsDefault"]; }
        }

        public string LegendText
        {
            // Keys are apostrophe-separated segments under ConfigureInnovations'ConfirmationEmail;
            // the button keys at Button'Reset and Button'Save are shared with other forms.
            get { return _localizer.Resolve("ConfigureInnovations'ConfirmationEmail'LegendText"); }
        }

        public string ResetButtonText
        {
            get { return _localizer.Resolve("Button'Reset"); }
        }

        public string SaveButtonText
        {
            get { return _localizer.Resolve("Button'Save"); }
        }

        public string SubjectLabelText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfirmationEmail'SubjectLabelText"); }
        }

        public string IntroductionPrefixText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfirmationEmail'IntroductionPrefixText"); }
        }

        public string IntroductionLabelText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfirmationEmail'IntroductionLabelText"); }
        }

        public string ConfirmationUrlText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfirmationEmail'ConfirmationUrlText"); }
        }

        public string ClosingLabelText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfirmationEmail'ClosingLabelText"); }
        }

    }
}
