/*
 * Renders a gadget whose content is picked by the meta token in its settings. A non-empty token
 * yields a container holding an optional filter panel followed by the widget MetaAdapterWidget
 * returns for that token. A null or empty token yields a bare placeholder div. The same token,
 * passed through Helper.CleanCssString, becomes the gadget's CSS class. The filter panel subclass
 * at the end supplies a fixed script root and loads no scripts of its own.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof (MetaAdapterGadgetSettings))]
    public class MetaAdapterGadget : BaseGadget
    {
        protected IMetaAdapterGadgetSettings Settings
        {
            get { return (IMetaAdapterGadgetSettings) base.Settings; }
        }

        internal override IRenderable InternalTopLevelElement
        {
            get
            {
                if (!string.IsNullOrEmpty(UiDataID))
                {
                    var widget = MetaAdapterWidget.GetRenderable(UiDataID);

                    var metaContainer = new V1Div("metaContainer");

                    // The filter panel is built only when filter items are configured, and it is
                    // added before the widget so it precedes it in the container.
                    if (Settings.Filter.FilterItems != null)
                    {
                        var filterPanel = new MyHomeSummaryFilterPanel(Settings.Filter.FilterItems).BuildControls();
                        // The panel carries the gadget's ID and the URL of the Filter controller's
                        // Set action. Format with "{0}" only turns that URL into a string.
                        filterPanel.Attributes.Add("_v1_container_id", ID);
                        filterPanel.Attributes.Add("href", string.Format("{0}", Locator.Resolve<IUrlResolver>().MvcAction("Set", "Filter")));
                        metaContainer.Add(filterPanel);
                    }

                    metaContainer.Add(widget);

                    return metaContainer;
                }

                return new V1Div("metaAdapterEmpty");
            }
        }

        private string UiDataID
        {
            get
            {
                return Settings.MetaToken;
            }
        }

        protected override string GadgetClass
        {
            get { return Helper.CleanCssString(UiDataID); }
        }

        public override bool DefaultTitleBarVisible
        {
            get { return false; }
        }

        protected override bool UseGadgetBox
        {
            get { return false; }
        }
    }

    public class MyHomeSummaryFilterPanel : FilterPanelBase
    {
        public MyHomeSummaryFilterPanel(IEnumerable itemPaths) : base(itemPaths) { }

        protected override void LoadScripts()
        {
        }

        protected override string ScriptRoot
        {
            get { return "V1Next.Common.Filters.MyWorkOwnerLookupFilter"; }
        }
    }
}
