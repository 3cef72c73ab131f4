/*
 * Base for filter panels. The constructor injects the entity space, filter metadata and script
 * site; an optional path list is then resolved to filter items through that metadata.
 * BuildControls loads scripts and builds the body of filter-item controls between an optional head
 * and a float-clearing div. It tags the panel with the lowercase concrete class name and hides it
 * when the request has no pending filter. Subclasses supply the script root and can override each
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public abstract class FilterPanelBase : INeedRequestEntitySpace, INeedFilterMeta, INeedScriptSite {
        protected FilterPanelBase() {
            UIFactory.Default.InjectDependencies(this);
        }

        /// <summary>
        /// Chaining to the parameterless constructor injects FilterMeta before LoadFilterItems uses
        /// it.
        /// </summary>
        protected FilterPanelBase(IEnumerable itemPaths) : this() {
            LoadFilterItems(itemPaths);
        }

        protected abstract string ScriptRoot { get; }

        /// <summary>
        /// E.g. TaskBoardFilterPanel yields the CSS class taskboardfilterpanel.
        /// </summary>
        string FilterType { get { return GetType().Name.ToLowerInvariant(); } }

        protected virtual string ScriptMethod { get { return "Filter"; } }

        protected virtual string BodyClass { get; set; }

        protected void LoadFilterItems(IEnumerable itemPaths) {
            // Each entry is cast to string, so a non-string entry throws InvalidCastException.
            foreach(string path in itemPaths) {
                FilterItems.Add(FilterMeta.GetFilterItem(path));
            }
        }

        #region V1ControlRenderer Members

        public virtual V1ControlRenderer BuildControls() {
            LoadScripts();
            IRenderable body = CreateBody();
            var panel = new V1Div("filters") {
                CreateHead(),
                body,
                new V1Div("breakfloat")
            };
            if(FilterMeta.Context != null) {
                panel.Attributes.Add("_filterMetaContext", FilterMeta.Context);
            }
            DecoratePanel(panel);
            panel.AddClass(FilterType);
            // Panels with no pending filter values start hidden through the goHidden class.
            if(!HavePendingValues()) {
                panel.AddClass("goHidden");
            }
            return panel;
        }

        protected virtual void LoadScripts() {
            ScriptSite.Uses(ScriptRoot);
        }

        protected virtual void DecoratePanel(V1ControlRenderer panel) {}

        #endregion

        /// <summary>
        /// Created once and reused, so every read names the same body element.
        /// </summary>
        protected string BodyID { get { return _bodyID ?? (_bodyID = Gadget.UniqueID()); } }

        private string _bodyID;

        #region Controls

        protected virtual IRenderable CreateHead() {
            return null;
        }

        protected virtual IRenderable CreateBody() {
            var body = new V1Div("body") {ID = BodyID};
            DecoratePanelBody(body);
            AddFilterItems(body, BodyFilterItems);
            return body;
        }

        protected virtual void DecoratePanelBody(V1Div body) {
            // Key presses in the body go to the script root's handler, e.g.
            // V1Next.Gadgets.Filters.TaskBoard.DefaultKeyPressHandler(event).
            body.Attributes.Add("onkeypress", ScriptRoot + ".DefaultKeyPressHandler(event)");
        }

        protected virtual void AddFilterItems(V1ControlRenderer parent, IEnumerable<IFilterItem> bodyFilterItems) {
            foreach(var item in bodyFilterItems) {
                parent.AddControl(CreateFilterItem(item));
            }
        }

        protected virtual IRenderable CreateFilterItem(IFilterItem filteritem) {
            // Each item's control calls ScriptRoot.ScriptMethod(event), by default Filter; an item
            // with no control yields null instead of a wrapper div.
            var control = filteritem.GetControl(ScriptSite, ScriptRoot + "." + ScriptMethod + "(event)");
            return control != null ? new V1Div("filter item " + Helper.CleanCssString(filteritem.Name)) { control } : null;
        }

        protected virtual IEnumerable<IFilterItem> BodyFilterItems { get { return FilterItems; } }

        protected virtual bool HavePendingValues() {
            return RequestEntitySpace.Exists<PendingFilter>();
        }

        #endregion

        public class MyFilterValue {
            public readonly string Value;
            public readonly string Path;
            public MyFilterValue(string value, string path) {
                Value = value;
                Path = path;
            }
        }

        public IEntitySpace RequestEntitySpace { private get; set; }
        public IFilterMeta FilterMeta { protected get; set; }
        public IScriptSite ScriptSite { protected get; set; }
        protected readonly IList<IFilterItem> FilterItems = new List<IFilterItem>();
    }
}
