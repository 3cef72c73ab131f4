/*
 * Gadget that hosts a MiniFilterPanel built from standalone filter settings. InternalConfigure
 * builds the panel's controls from the new-filter settings, the FocusKey parameter, this gadget's
 * ID and the auto-apply flag. TopLevelElement then writes the gadget type and filter context into
 * Parameters, calls SetParameters, stamps the standard attributes onto the stored panel and
 * returns it. That is why InternalConfigure has to run before TopLevelElement.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(StandaloneFilterSettings))]
    public class MiniStandaloneFilterGadget : Gadget
    {
        private V1ControlRenderer _filterPanel;
        private readonly IFilterMeta _filterMeta;

        protected IStandaloneFilterSettings Settings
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

        public MiniStandaloneFilterGadget(IFilterMeta filterMeta)
        {
            _filterMeta = filterMeta;
        }

        protected override void InternalConfigure()
        {
            base.InternalConfigure();
            // Parameters["FocusKey"] is cast to string, so a missing or null entry passes through
            // as null.
            _filterPanel =
                new MiniFilterPanel(FilterSettings, (string) Parameters["FocusKey"], ID, Settings.AutoApply).
                    BuildControls();
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                // These parameters are written before SetParameters is called, on each read of
                // TopLevelElement.
                Parameters["GadgetType"] = GadgetType;
                Parameters["FilterMetaContext"] = _filterMeta.Context;
                SetParameters();

                AddStandardAttributes(_filterPanel);

                return _filterPanel;
            }
        }
    }
}
