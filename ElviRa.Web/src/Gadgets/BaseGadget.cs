/*
 * Gives gadgets a fixed render sequence through the sealed TopLevelElement. It sets parameters
 * first, then builds an outer div with an optional "gadgetbox" inner div. Next it adds the header
 * or marks the div "nofluff", and registers topics, sync and initialization. Last come the
 * subclass's InternalTopLevelElement and optional footer. Subclasses change the result only
 * through these hooks: CreateHeader, CreateFooter, UseGadgetBox, DefaultTitleBarVisible,
 * ModifyTitleBar, RegisterSync, AnnounceSync and RegisterInitialize.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(BaseGadgetSettings))]
    public abstract class BaseGadget : Gadget
    {
        private TitleBar? _titlebar;

        /// <summary>
        /// Created lazily once per gadget instance, so the header and ModifyTitleBar act on the
        /// same TitleBar object.
        /// </summary>
        internal TitleBar TitleBar => _titlebar ??= new TitleBar(GadgetPath);

        protected IBaseGadgetSettings Settings => (IBaseGadgetSettings)base.Settings;

        protected V1Div? GadgetBoxDiv = null;

        protected virtual IRenderable? CreateHeader()
        {
            return TitleBar;
        }

        protected virtual IRenderable? CreateFooter() => null;

        protected sealed override ICompositeRenderable TopLevelElement
        {
            get
            {
                // SetParameters runs before any child content is created, so every later step sees
                // the parameters it sets.
                SetParameters();
                V1Div divGadget = new V1Div();
                AddStandardAttributes(divGadget);
                V1Div contentDiv= divGadget;

                // With the gadget box, header, content and footer go into the inner div, while
                // standard attributes and the "nofluff" class stay on the outer div.
                if (UseGadgetBox)
                {
                    GadgetBoxDiv = new V1Div("gadgetbox");
                    divGadget.AddControl(GadgetBoxDiv);
                    contentDiv = GadgetBoxDiv;
                }

                if (TitleBarVisible)
                {
                    contentDiv.AddControl(CreateHeader());
                    // ModifyTitleBar works on the cached TitleBar, not on whatever an overridden
                    // CreateHeader returned.
                    ModifyTitleBar(TitleBar);
                }
                else
                {
                    divGadget.AddClass("nofluff");
                }
                RegisterOnTopics(Settings.OnTopics);
                RegisterSync();
                AnnounceSync();
                RegisterInitialize();
                contentDiv.AddControl(InternalTopLevelElement);
                contentDiv.AddControl(CreateFooter());

                return divGadget;
            }
        }

        internal abstract IRenderable InternalTopLevelElement { get; }

        protected virtual bool UseGadgetBox => true;

        public virtual bool DefaultTitleBarVisible => true;

        private bool? _titleBarVisible;

        public bool TitleBarVisible
        {
            get
            {
                if (!_titleBarVisible.HasValue)
                {
                    string visiblestr = Settings.TitleBarVisible;
                    // Computed once and cached. An empty setting falls back to
                    // DefaultTitleBarVisible, and any other text goes to bool.Parse, which throws
                    // FormatException for anything but "true" or "false".
                    _titleBarVisible = string.IsNullOrEmpty(visiblestr) ? DefaultTitleBarVisible : bool.Parse(visiblestr);
                }
                return _titleBarVisible.Value;
            }
        }

        protected virtual void RegisterSync()
        {
            RegisterSync(SyncChannel);
        }

        protected virtual void AnnounceSync()
        {
            AnnounceSync(SyncChannel);
        }

        internal virtual void ModifyTitleBar(TitleBar titlebar)
        {
            // With Refresher enabled, a clickable refresh icon with a localized tooltip is added
            // on the right of the title bar.
            if (Settings.Refresher)
            {
                string tooltip = Global.Loc.Resolve("Tooltip'Refresh");
                V1Span refresher = new V1Span("refresher");
                IconModel iconModel = new IconModel("refresh", tooltip, "reload");
                V1Svg svgIcon = new V1Svg(iconModel);
                refresher.AddControl(svgIcon);
                refresher.Attributes.Add("title", tooltip);
                refresher.Attributes.Add("onclick", "V1.Gadgets.Refresh(event)");
                titlebar.AddRight(refresher);
            }
        }

        /// <summary>
        /// Public entry point to the internal virtual ModifyTitleBar, so overrides still apply.
        /// </summary>
        public void PubModifyTitle(TitleBar titlebar)
        {
            ModifyTitleBar(titlebar);
        }

        protected virtual void RegisterInitialize()
        {
        }
    }
}
