/*
 * Gadget that renders only a filter panel, built from its settings' NewFilter and Query sections
 * and from any pending filter passed in the PendingMyFilter parameter.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [ElviRa.Web.Settings.Settings(typeof(StandaloneFilterSettings))]
    public class StandaloneFilterGadget : Gadget
    {
      private V1ControlRenderer _filterPanel;
        private readonly IFilterMeta _filterMeta;

        /// <summary>
        /// Hides the base Settings behind a cast to IStandaloneFilterSettings, which throws if the
        /// settings are of another type.
        /// </summary>
        protected new IStandaloneFilterSettings Settings
        {
            get { return (IStandaloneFilterSettings)base.Settings; }
        }

        private IFilterSettings FilterSettings
        {
            get { return Settings.NewFilter; }
        }

        private IQuerySettings QuerySettings
        {
            get { return Settings.Query; }
        }

        public StandaloneFilterGadget(IFilterMeta filterMeta)
        {
            _filterMeta = filterMeta;
        }

        protected override void InternalConfigure()
        {
            base.InternalConfigure();
            
            // The panel is built here, so InternalConfigure must run before TopLevelElement is
            // read, because that property returns this field.
            _filterPanel = new FilterPanel(FilterSettings, QuerySettings, (string)Parameters["PendingMyFilter"], ID, null, null).BuildControls();
            
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                // Each read rewrites the GadgetType and FilterMetaContext parameters before
                // calling SetParameters, then adds the standard attributes to the panel.
                Parameters["GadgetType"] = GadgetType;
                Parameters["FilterMetaContext"] = _filterMeta.Context;
                SetParameters();
                AddStandardAttributes(_filterPanel);
                return _filterPanel;
            }
        }
    }
}
