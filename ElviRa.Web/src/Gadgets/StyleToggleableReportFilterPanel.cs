/*
 * A report filter panel whose Go button also resets closed graph styles on the client. It adds a
 * "Hide Closed/Complete Styles" checkbox that toggles those styles. It registers a startup call so
 * the reset also runs when the panel first loads. The checkbox starts out checked, matching the
 * reset applied at load.
 */
namespace ElviRa.Web.Gadgets {
    using System.Collections.Generic;
    using Controls;
    using Controls.Forms;

    public class StyleToggleableReportFilterPanel : ReportFilterPanel {
        protected override void AddControlsToFilters(ICompositeRenderable graphFiltersElement) {
            var buttonContainer = new V1Div("button-container") {new GoButton {
                // The Go handler runs the panel's Go first and then resets closed graph styles, so
                // styles are reapplied after each filter run.
                OnClick = PanelScriptRoot + ".Go(event);V1Next.Widgets.GraphFilter.resetClosedGraphStyles();"
                } , CreateResetButton() };
            var toggleClosedStylesContainer = new V1Span ();
            var toggleClosedStylesLabel = "Hide Closed/Complete Styles: ";
            var toggleClosedStylesCheckbox = new V1Check("our-checkbox") {Checked = true};
            toggleClosedStylesCheckbox.HookEvent("change","V1Next.Widgets.GraphFilter.toggleClosedGraphStyles(event);");
            // Registered at render time so that closed styles are applied to match the initially
            // checked box.
            ScriptSite.RegisterScript("V1Next.Widgets.GraphFilter.resetClosedGraphStyles();");

            toggleClosedStylesContainer.AddControl(toggleClosedStylesLabel);
            toggleClosedStylesContainer.AddControl(toggleClosedStylesCheckbox);
            graphFiltersElement.AddControl(toggleClosedStylesContainer);
            // The toggle span is added before the button container, so it appears above the Go and
            // Reset buttons.
            graphFiltersElement.AddControl(buttonContainer);
        }

        public StyleToggleableReportFilterPanel(System.Collections.IEnumerable itemPaths, string focusKey)
        : base(itemPaths, focusKey) {}
        public StyleToggleableReportFilterPanel(IEnumerable<string> itemPaths, string filterMetaContext, string focusKey)
        : base(itemPaths, filterMetaContext, focusKey) {}
    }
}
