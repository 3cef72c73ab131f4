/*
 * Builds filter panels for report and graph gadgets: a section-body div with one label-and-input
 * span per filter item, then a container of optional Go and Reset buttons. The base class fixes
 * the client script root at "V1Next.Gadgets.Filters". Each subclass appends a FilterName to it, so
 * the buttons and filter inputs call functions under, for example,
 * "V1Next.Gadgets.Filters.Report". The entity variants also stamp the panel with a filter ID. The
 * floating variant keeps the base's null buttons.
 */
namespace ElviRa.Web.Gadgets {
    using System.Collections.Generic;
    using Controls;
    using Controls.Forms;
    using Filters;
    using ElviRa.Utility.Extensions;

    public abstract class ReportFilterPanelBase : FilterPanelBase {
        private readonly string _focusKey;

        /// <summary>
        /// Suffix appended to ScriptRoot; it should begin with "." so the result is a dotted script
        /// path.
        /// </summary>
        protected abstract string FilterName { get; }
        protected override string ScriptRoot { get { return "V1Next.Gadgets.Filters"; } }

        protected ReportFilterPanelBase(System.Collections.IEnumerable itemPaths, string focusKey) : base(itemPaths) {
            _focusKey = focusKey;
        }

        /// <summary>
        /// Unlike the other constructor, this one scopes FilterMeta to the given context before
        /// loading the item paths itself.
        /// </summary>
        protected ReportFilterPanelBase(IEnumerable<string> itemPaths, string filterMetaContext, string focusKey) {
            FilterMeta = FilterMeta.WithContext(filterMetaContext);
            LoadFilterItems(itemPaths);
            _focusKey = focusKey;
        }

        /// <summary>
        /// Returns null in the base; subclasses override it to provide a real button, and
        /// AddControlsToFilters adds whatever this returns.
        /// </summary>
        protected virtual IRenderable CreateGoButton() {
            return null;
        }

        protected virtual IRenderable CreateResetButton() {
            return null;
        }

        /// <summary>
        /// Registers the panel's own script namespace so that the Filter, Go and Reset handlers it
        /// emits can be resolved on the client.
        /// </summary>
        protected override void DecoratePanel(V1ControlRenderer panel) {
            ScriptSite.Uses(PanelScriptRoot);
        }

        protected override void AddFilterItems(V1ControlRenderer parent, IEnumerable<IFilterItem> bodyFilterItems) {
            var graphFiltersElement = new V1Div("GraphFilter section-body");
            // Each filter item becomes one span; an item whose GetControl yields no control
            // contributes null.
            FilterItems.ForEach((fi) => { graphFiltersElement.AddControl(CreateReportFilterItem(fi)); });
            AddControlsToFilters(graphFiltersElement);
            parent.AddControl(graphFiltersElement);
            // Asks the client to move focus within the rendered body to the element identified by
            // the focus key taken at construction.
            ScriptSite.RegisterScript("V1Next.Gadgets.Filters.SetFocus(#,#)", BodyID, _focusKey);
        }

        protected virtual void AddControlsToFilters(ICompositeRenderable graphFiltersElement) {
            var buttonContainer = new V1Div("button-container") { CreateGoButton(), CreateResetButton() };
            graphFiltersElement.AddControl(buttonContainer);
        }

        private IRenderable CreateReportFilterItem(IFilterItem filteritem) {
            // Every input fires PanelScriptRoot + ".Filter(event)" on change, e.g.
            // "V1Next.Gadgets.Filters.Report.Filter(event)".
            IFilterControl control = filteritem.GetControl(ScriptSite, PanelScriptRoot + ".Filter(event)");
            if (control != null) {
                return new V1Span
                {
                    control.Label,
                    control.Input
                };
            }
            return null;
        }

        protected string PanelScriptRoot {
            // For ReportFilterPanel this gives "V1Next.Gadgets.Filters" + ".Report" =
            // "V1Next.Gadgets.Filters.Report".
            get { return ScriptRoot + FilterName; }
        }

    }

    public class ReportFilterPanel : ReportFilterPanelBase {
        protected override string FilterName { get { return ".Report"; } }

        public ReportFilterPanel(System.Collections.IEnumerable itemPaths, string focusKey) : base(itemPaths, focusKey) {}
        protected ReportFilterPanel(IEnumerable<string> itemPaths, string filterMetaContext, string focusKey) : base(itemPaths, filterMetaContext, focusKey) {}

        /// <summary>
        /// Produces "V1Next.Gadgets.Filters.Report.Go(event)" as the click handler here, and the
        /// ".EntityGraph" form in subclasses that change FilterName.
        /// </summary>
        protected override IRenderable CreateGoButton() {
            return new GoButton {
                OnClick = PanelScriptRoot + ".Go(event)"
            };
        }

        protected override IRenderable CreateResetButton() {
            return new ReportResetButton {
                OnClick = PanelScriptRoot + ".Reset(event)"
            };
        }
    }

    public class EntityReportFilterPanel : ReportFilterPanel {
        private readonly string _filterID;

        protected override string FilterName { get { return ".EntityGraph"; } } 

        public EntityReportFilterPanel(IEnumerable<string> itemPaths, string filterMetaContext, string focusKey, string filterID) 
             : base (itemPaths, filterMetaContext, focusKey) 
        { 
            _filterID = filterID;
        }

        /// <summary>
        /// The base call runs first so the script namespace is registered, then the filter ID is
        /// exposed as _entityReportFilter for the client script.
        /// </summary>
        protected override void DecoratePanel(V1ControlRenderer panel) {
            base.DecoratePanel(panel);

            panel.Attributes.Add("_entityReportFilter", _filterID);
        }

        /// <summary>
        /// Same shape as the inherited button, but written out here; with FilterName ".EntityGraph"
        /// the handler is "V1Next.Gadgets.Filters.EntityGraph.Go(event)".
        /// </summary>
        protected override IRenderable CreateGoButton() {
            return new GoButton
            {
                OnClick = PanelScriptRoot + ".Go(event)"
            };
        }

        protected override IRenderable CreateResetButton() {
            return new ReportResetButton
            {
                OnClick = PanelScriptRoot + ".Reset(event)"
            };
        }
    }

    /// <summary>
    /// Derives straight from the base, so CreateGoButton and CreateResetButton return null and the
    /// button container receives no real buttons.
    /// </summary>
    public class FloatingEntityReportFilterPanel : ReportFilterPanelBase
    {
        private readonly string _filterID;

        protected override string FilterName { get { return ".EntityGraph"; } }

        public FloatingEntityReportFilterPanel(IEnumerable<string> itemPaths, string filterMetaContext, string focusKey, string filterID) : base(itemPaths, filterMetaContext, focusKey) {
            _filterID = filterID;
        }

        protected override void DecoratePanel(V1ControlRenderer panel) {
            base.DecoratePanel(panel);
            panel.Attributes.Add("_entityReportFilter", _filterID);
        }
    }
}
