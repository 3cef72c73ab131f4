/*
 * Shows whether an initial status is pending for the ideas integration, and supplies the localized
 * texts for the form that configures it. The pending flag comes from a connector built from the
 * configured URL and is queried with the configured secret. Every text comes from a fixed
 * localizer key.
 */
using ElviRa.Domain.Ideas;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ConfigureIdeasSecurityController : IConfigureIdeasSecurityController
    {
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Null until Connector is first read, then reused for the life of this controller.
        /// </summary>
        private InnovationsConnector _connector;

        public ConfigureIdeasSecurityController(IdeasConfig config, ILocalizer localizer)
        {
            Config = config;
            _localizer = localizer;
        }

        private IdeasConfig Config { get; set; }

        private InnovationsConnector Connector
        {
            // Builds the connector from Config.Url on first access; every later read returns that
            // same instance.
            get { return _connector ?? (_connector = new InnovationsConnector(Config.Url)); }
        }

        public bool IsPendingInitialStatus
        {
            // Each read calls the connector again with Config.Secret; the answer is not cached.
            get { return Connector.GetInitialStatusPending(Config.Secret); }
        }

        public string SaveButtonText
        {
            get { return _localizer.Resolve("Button'Save"); }
        }

        public string OptionalHeading
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'OptionHeadingMessage"); }
        }

        public string InitialStatusText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'LabelText"); }
        }

        public string LegendText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'LegendText"); }
        }

        public string NoteText
        {
            get { return _localizer.Resolve("ConfigureInnovations'ConfigureInitialStatus'NoteMessage"); }
        }
    }
}
