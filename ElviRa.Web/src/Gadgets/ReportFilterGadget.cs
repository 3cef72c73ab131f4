/*
 * Renders a report's filter panel as the gadget itself. InternalConfigure builds the panel from
 * the report settings' filter items and the "FocusKey" parameter. TopLevelElement adds the
 * standard attributes to that panel and returns it. The style-toggleable subclass swaps in a panel
 * variant with a closed-style checkbox.
 */
namespace ElviRa.Web.Gadgets {
    using Controls;
    using Settings;

    [Settings(typeof(ReportSettings))]
    public class ReportFilterGadget : Gadget {
        protected V1ControlRenderer FilterPanel;

        protected IReportSettings Settings {
            get { return (IReportSettings) base.Settings; }
        }

        protected override void InternalConfigure() 
        {
            base.InternalConfigure();
            // TopLevelElement returns this FilterPanel, so InternalConfigure must run before the
            // element is requested.
            FilterPanel = new ReportFilterPanel(Settings.Filter.FilterItems, (string)Parameters["FocusKey"]).BuildControls();
        }

        protected override ICompositeRenderable TopLevelElement {
            get {
                // GadgetType is stored into Parameters before SetParameters runs.
                Parameters["GadgetType"] = GadgetType;
                SetParameters();
                AddStandardAttributes(FilterPanel);
                return FilterPanel;
            }
        }
    }

    [Settings(typeof(ReportSettings))]
    public class StyleToggleableReportFilterGadget : ReportFilterGadget {
        protected override void InternalConfigure()
        {
            // The base call builds a plain ReportFilterPanel first, and the next line replaces it,
            // so only the style-toggleable panel is rendered.
            base.InternalConfigure();
            FilterPanel = new StyleToggleableReportFilterPanel(Settings.Filter.FilterItems, (string)Parameters["FocusKey"]).BuildControls();
        }
    }
}
