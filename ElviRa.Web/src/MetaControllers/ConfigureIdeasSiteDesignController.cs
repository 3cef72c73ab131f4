/*
 * Supplies the values that a page for editing an ideas site's header and footer reads. These are
 * localized labels, flags and the secret from IdeasConfig, renderers for the header and footer
 * parts of the page, and template data fetched through an InnovationsConnector. The base class
 * holds the shared pieces. Two subclasses add the header-only or footer-only legends, the preview
 * URL and the template queries. Every property is computed when it is read, and nothing except the
 * connector object itself is kept between reads.
 */
using ElviRa.Domain.Ideas;
using ElviRa.EntityStorage;
using ElviRa.Localization;
using ElviRa.Utility;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ConfigureIdeasSiteDesignController : IConfigureIdeasSiteDesignController
    {
        readonly IUIFactoryProcessor _uiFactory;
        readonly IEntitySpaceManager _spaceManager;
        /// <summary>
        /// Null until Connector is first read; after that it holds the single connector that every
        /// template call of this instance uses.
        /// </summary>
        InnovationsConnector _connector;

        public ConfigureIdeasSiteDesignController(ILocalizer localizer, IdeasConfig config, IUIFactoryProcessor uiFactory, IEntitySpaceManager spaceManager)
        {
            Localizer = localizer;
            Config = config;
            _uiFactory = uiFactory;
            _spaceManager = spaceManager;
        }

        protected ILocalizer Localizer { get; set; }

        protected IdeasConfig Config { get; private set; }

        protected InnovationsConnector Connector
        {
            // Config.Url is read only once, at first access, so the URL in effect at that moment
            // serves all later calls on this instance.
            get { return _connector ?? (_connector = new InnovationsConnector(Config.Url)); }
        }

        public bool InnovationsIsEnabled
        {
            get { return Config.IsEnabled; }
        }

        public string Secret
        {
            get { return Config.Secret; }
        }

        public string UploadNewImageText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'UploadNewImage");
            }
        }

        public string RemoveCustomImageText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'RemoveCustomImage");
            }
        }

        public string ResetToDefaultText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'ResetToDefault");
            }
        }

        public string PreviewText
        {
            get { return Localizer.Resolve("ConfigureInnovations'Preview"); }
        }

        public string SaveText
        {
            get { return Localizer.Resolve("ConfigureInnovations'Save"); }
        }

        public IRenderer Header
        {
            // Each read fetches the entity with the key "ConfigureIdeasSiteDesignHeader" from the
            // system entity space and has the factory build a new renderer, so reading the
            // property twice repeats the lookup and the build.
            get { return _uiFactory.ProcessEntity(_spaceManager.GetSystemEntitySpace().Get<ConfigureIdeasSiteDesignHeader>("ConfigureIdeasSiteDesignHeader")); }
        }
        public IRenderer Footer
        {
            // Same as Header, but for the entity stored under "ConfigureIdeasSiteDesignFooter".
            get { return _uiFactory.ProcessEntity(_spaceManager.GetSystemEntitySpace().Get<ConfigureIdeasSiteDesignFooter>("ConfigureIdeasSiteDesignFooter")); }
        }
    }

    /// <summary>
    /// Header variant: it adds the header legends, the header preview URL and header template
    /// queries to the shared base members.
    /// </summary>
    public class ConfigureIdeasSiteDesignHeaderController : ConfigureIdeasSiteDesignController, IConfigureIdeasSiteDesignHeaderController
    {
        public ConfigureIdeasSiteDesignHeaderController(ILocalizer localizer, IdeasConfig config, IUIFactoryProcessor uiFactory, IEntitySpaceManager spaceManager) : base(localizer, config, uiFactory, spaceManager)
        {
        }

        public string CustomHeaderLegendText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'CustomHeaderLegendText");
            }
        }

        public string CustomHeaderHtmlLegendText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'CustomHeaderHtmlLegendText");
            }
        }

        public string CustomHeaderHtmlNote
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'CustomHeaderHtmlNote");
            }
        }


        public string PreviewHeaderUrl
        {
            get
            {
                // The preview URL is asked of the connector without passing Config.Secret, unlike
                // the template calls below.
                return Connector.PreviewProxyHeaderUrl();
            }
        }

        public string HeaderTemplate
        {
            get
            {
                // Passes Config.Secret with every call and keeps no result, so each read of this
                // property calls the connector again.
                return Connector.HeaderTemplate(Config.Secret);
            }
        }

        public bool IsHeaderTemplateCustom
        {
            get
            {
                // Answered by the connector on each read with the same secret; the value is not
                // stored, so it reflects whatever the connector reports at that moment.
                return Connector.IsHeaderTemplateCustom(Config.Secret);
            }
        }
    }

    /// <summary>
    /// Footer variant: it mirrors the header controller member for member, using the footer
    /// localization keys and the footer connector calls.
    /// </summary>
    public class ConfigureIdeasSiteDesignFooterController : ConfigureIdeasSiteDesignController, IConfigureIdeasSiteDesignFooterController
    {
        public ConfigureIdeasSiteDesignFooterController(ILocalizer localizer, IdeasConfig config, IUIFactoryProcessor uiFactory, IEntitySpaceManager spaceManager) : base(localizer, config, uiFactory, spaceManager)
        {
        }

        public string CustomFooterLegendText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'CustomFooterLegendText");
            }
        }

        public string CustomFooterHtmlLegendText
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'CustomFooterHtmlLegendText");
            }
        }

        public string CustomFooterHtmlNote
        {
            get
            {
                return Localizer.Resolve("ConfigureInnovations'CustomFooterHtmlNote");
            }
        }

        public string PreviewFooterUrl
        {
            get
            {
                return Connector.PreviewProxyFooterUrl();
            }
        }

        public string FooterTemplate
        {
            get
            {
                // As with HeaderTemplate, each read goes to the connector with Config.Secret and
                // nothing is cached.
                return Connector.FooterTemplate(Config.Secret);
            }
        }

        public bool IsFooterTemplateCustom
        {
            get
            {
                return Connector.IsFooterTemplateCustom(Config.Secret);
            }
        }
    }
}
