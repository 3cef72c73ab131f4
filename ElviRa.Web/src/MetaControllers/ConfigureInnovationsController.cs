/*
 * Exposes the IdeasConfig connection settings (enabled flag, URL, secret) and the localized texts
 * and URL pattern for the form that edits them. Config comes through the constructor. Localizer
 * arrives through a public setter instead, so every text property throws a NullReferenceException
 * until that setter has run.
 */
using ElviRa.Domain.Ideas;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ConfigureInnovationsController : IConfigureInnovationsController, INeedLocalizer
    {
        private IdeasConfig Config { get; set; }
        public ConfigureInnovationsController(IdeasConfig config) 
        {
            Config = config;
        }

        public bool InnovationsIsEnabled
        {
            get { return Config.IsEnabled; }
        }

        public string Url
        {
            get { return Config.Url; }
        }

        public string Secret
        {
            get { return Config.Secret; }
        }

        public string UrlRegEx
        {
            get { return "https?\\://[-a-zA-Z0-9.]+(\\:[0-9]+)?/(([-_.!~*'()a-zA-Z0-9])|(%[\\da-f]{2}))+\\/?"; }
        }

        public string IsEnabledText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'IsEnabled");
            }
        }

        public string SecretLabel
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'Secret");
            }
        }

        public string UrlLabel
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'Url");
            }
        }

        public string UrlRegExText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'UrlRegex");
            }
        }

        public string NumberFormatterMessage
        {
            get
            {
                return Localizer.Resolve("FormatError'InvalidNumber");
            }
        }

        public string SubmitText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'Submit");
            }
        }

        public string CancelText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'Cancel");
            }
        }

        /// <summary>
        /// Set from outside after construction; the getter is private, so only this class reads it.
        /// </summary>
        public ILocalizer Localizer { private get; set; }

        public string TestButtonText
        {
            get { return Localizer.Resolve("ConfigureInnovations'Test"); }
        }

        /// <summary>
        /// The text shown when the two secret entries differ; it uses the localization key
        /// SecretMismatch even though the property says Password.
        /// </summary>
        public string PasswordCompareText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'SecretMismatch");
            }
        }

        public string PasswordRequiredText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'SecretRequired");
            }
        }
    }
}
