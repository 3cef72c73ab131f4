/*
 * Gives an SMTP settings form its localized labels and the current sender name, reset state and
 * notification flag. The settings are fetched from an InnovationsConnector as one untyped
 * dictionary, using the URL and secret from IdeasConfig. The dictionary is fetched once, on the
 * first read of any setting, and reused for the controller's lifetime. Values are read by string
 * key with casts: a null value cast to string yields null, while a null value cast to bool throws.
 */
using System.Collections;
using ElviRa.Domain.Ideas;
using ElviRa.Localization;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ConfigureIdeasSmtpConfigController : IConfigureIdeasSmtpConfigController
    {
        readonly ILocalizer _localizer;
        InnovationsConnector _connector;
        /// <summary>
        /// Null until SmtpConfig is first read; it then holds the one snapshot that FromName,
        /// IsResetEnabled and NotificationsEnabled all read.
        /// </summary>
        IDictionary _smtpConfig;

        private IdeasConfig Config { get; set; }
        private InnovationsConnector Connector
        {
            get { return _connector ?? (_connector = new InnovationsConnector(Config.Url)); }
        }
        private IDictionary SmtpConfig
        {
            // The connector is itself created on this first access, so constructing the controller
            // does no connector work.
            get { return _smtpConfig ?? (_smtpConfig = Connector.GetSmtpConfig(Config.Secret)); }
        }

        public ConfigureIdeasSmtpConfigController(IdeasConfig config, ILocalizer localizer)
        {
            Config = config;
            _localizer = localizer;
        }

        public string FromName
        {
            get
            {
                return (string)SmtpConfig["FromName"];
            }
        }

        public bool IsResetEnabled
        {
            get
            {
                // Inverted on purpose: when the stored IsDefault is false the settings were
                // changed, so reset is offered (IsDefault false gives true).
                return !(bool)SmtpConfig["IsDefault"];
            }
        }

        public string ResetButtonText
        {
            get
            {
                return _localizer.Resolve("Button'Reset");
            }
        }

        public string SaveButtonText
        {
            get
            {
                return _localizer.Resolve("Button'Save");
            }
        }

        public string FromNameLabelText
        {
            get
            {
                return _localizer.Resolve("ConfigureInnovations'SmtpConfig'FromNameLabelText");
            }
        }

        public string EnableNotificationText
        {
            get
            {
                return _localizer.Resolve("ConfigureInnovations'SmtpConfig'EnableNotificationsText");
            }
        }

        public bool NotificationsEnabled
        {
            get
            {
                // The value must be a boxed bool; a null or other type makes the cast throw.
                return (bool)SmtpConfig["EnableEmailNotifications"];
            }
        }

        public string LegendText
        {
            get
            {
                return _localizer.Resolve("ConfigureInnovations'SmtpConfig'LegendText");
            }
        }
    }
}
