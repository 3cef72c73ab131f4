/*
 * Exposes the current SmtpConfiguration and the hosting flag as read-only values for an SMTP
 * settings form, together with the form's localized captions and validation messages. Value
 * properties read from the configuration object on each access. Caption and message properties
 * resolve a fixed key through Localizer on each access, with no caching.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers {

    public class ConfigureSMTPController : IConfigureSMTPController, INeedLocalizer
    {
        #region Local vars
        private readonly SmtpConfiguration _smtpConfig;
        private readonly IEnvironment _environment;
        #endregion

        #region Constructor(s)

        /// <summary>
        /// The configuration is read through the properties at access time, so values reflect
        /// whatever state the passed object holds when read.
        /// </summary>
        public ConfigureSMTPController(SmtpConfiguration smtpConfig, IEnvironment environment)
        {
            _smtpConfig = smtpConfig;
            _environment = environment;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by injection after construction; every caption and message property dereferences it,
        /// so reading one before injection throws NullReferenceException.
        /// </summary>
        public ILocalizer Localizer { private get; set; }
        #endregion

        #region Properties and values

        public bool IsHosted { get { return _environment.IsHosted; } }

        public bool IsEnabled { get { return _smtpConfig.IsEmailEnabled; } }

        public string HostName { get { return _smtpConfig.ServerHostName; } }

        public int HostPort { get { return _smtpConfig.ServerPort; } }

        public string UserName { get { return _smtpConfig.ClientUserName; } }

        /// <summary>
        /// Returns the stored password exactly as the configuration holds it; the mismatch message
        /// for the form is PasswordCompareText.
        /// </summary>
        public string UserPassword { get { return _smtpConfig.ClientPassword; } }

        public bool Secure { get { return _smtpConfig.EnableSsl; } }

        public string FromName { get { return _smtpConfig.AgentDisplayName; } }

        public string FromAddress { get { return _smtpConfig.AgentAddress; } }

        public string IsEnabledText { get { return Localizer.Resolve("Smtp'IsEnabled"); } }

        public string HostNameText { get { return Localizer.Resolve("Smtp'HostName"); } }

        public string HostPortText { get { return Localizer.Resolve("Smtp'HostPort"); } }

        public string UserNameText { get { return Localizer.Resolve("Smtp'UserName"); } }

        public string UserPasswordText { get { return Localizer.Resolve("Smtp'UserPassword"); } }

        public string SecureText { get { return Localizer.Resolve("Smtp'Secure"); } }

        public string FromNameText { get { return Localizer.Resolve("Smtp'FromName"); } }

        public string FromAddressText { get { return Localizer.Resolve("Smtp'FromAddress"); } }

        public string SubmitText { get { return Localizer.Resolve("Smtp'Submit"); } }

        public string CancelText { get { return Localizer.Resolve("Smtp'Cancel"); } }

        public string TestButtonText { get { return Localizer.Resolve("Smtp'Test"); } }

        public string TestToText { get { return Localizer.Resolve("Smtp'TestTo"); } }

        /// <summary>
        /// Unlike the other captions, this resolves a key outside the Smtp' prefix.
        /// </summary>
        public string NumberFormatterMessage { get { return Localizer.Resolve("FormatError'InvalidNumber"); } }

        public string HostPortRequiredText { get { return Localizer.Resolve("Smtp'HostPortRequired"); } }

        public string FromNameRequiredText { get { return Localizer.Resolve("Smtp'FromNameRequired"); } }

        public string FromAddressRequiredText { get { return Localizer.Resolve("Smtp'FromAddressRequired"); } }

        public string FromAddressRegEx { get { return @"^([^.@]+\.)*[^.@]+@([^.@]+\.)+[^.@]{2,}$"; } }

        public string FromAddressRegExText { get { return Localizer.Resolve("Smtp'FromAddressRegEx"); } }

        public string AlwaysSendFromSystemText { get { return Localizer.Resolve("Smtp'AlwaysSendFromSystem"); } }

        public bool AlwaysSendFromSystem
        {
            get { return _smtpConfig.AlwaysSendFromSystem; }
        }

        public string PasswordCompareText { get { return Localizer.Resolve("Smtp'PasswordMismatch"); } }

        #endregion
    }

}
