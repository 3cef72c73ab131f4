/*
 * Renders an editor for one filter entry: a title bar, an action bar with the name input above the
 * grid, the grid of filter choices, and a second button-only action bar below it. The mode (Add,
 * Edit or Delete) is parsed from settings and steers every part. Add starts with an empty name.
 * Delete shows the name as plain text, disables the checkboxes and keeps only the rows the entry
 * selects. The entry comes from the profile manager under the Target key, which is read from the
 * gadget parameters or else from the request. Most properties compute once and cache in fields, so
 * their values stay fixed for the life of one gadget instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Predicates;
using Predicate = ElviRa.Web.Predicates.Predicate;
using ElviRa.Web.Settings;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(ContextBuilderSettings))]
    public class ContextBuilderGadget : Gadget {
        /// <summary>
        /// Unknown is the default value of _mode, and the Mode property treats it as "not parsed
        /// yet".
        /// </summary>
        public enum ContextBuilderMode { Unknown, Add, Edit, Delete };

        private readonly IMetaModel _metaModel;
        private readonly IRetrieveData _services;
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _urlResolver;
        private IEnumerable<IAssetType> _assettypeselection;
        /// <summary>
        /// Stays null until NewFilterName first computes it; an empty string is a real cached
        /// value, not a miss.
        /// </summary>
        private string _newFilterName;
        private MyFilterProfileManager _manager;
        private IMyFilterEntryWrapper _current;
        private ContextBuilderMode _mode;

        protected new IContextBuilderSettings Settings {
            get { return (IContextBuilderSettings)base.Settings; }
        }

        public ContextBuilderGadget(IMetaModel metaModel, IRetrieveData services, ILocalizer localizer, IUrlResolver urlResolver) {
            _metaModel = metaModel;
            _services = services;
            _localizer = localizer;
            _urlResolver = urlResolver;
        }

        /// <summary>
        /// Joins the types named by the settings token with the custom list types, and materializes
        /// them with ToList so the metamodel is walked once per instance and not once per
        /// enumeration.
        /// </summary>
        private IEnumerable<IAssetType> AssetTypeSelection {
            get {
                if(_assettypeselection == null) {
                    _assettypeselection = new AssetTypeSelection(Settings.AssetTypeSelectionToken, _metaModel).Concat(GetCustomListTypes()).ToList();
                }
                return _assettypeselection;
            }
        }

        /// <summary>
        /// Only concrete subtypes of List that are not marked IsCanned are added.
        /// </summary>
        private IEnumerable<IAssetType> GetCustomListTypes() {
            return _metaModel.GetAssetType("List").ConcreteAssetTypes.Where(type => !type.IsCanned);
        }
        
        protected override ICompositeRenderable TopLevelElement {
            get {
                // Runs before any part is built, so everything below that reads Parameters or
                // settings sees them after SetParameters.
                SetParameters();
                ScriptSite.Uses("V1Next.Gadgets.ContextBuilder");
                ScriptSite.RegisterScript("V1Next.Gadgets.ContextBuilder.Initialize(#)", ID);
                var gridTable = CreateGridTable();
                var div = new V1Div("editfilters") {
                    CreateTitleBar(),
                    CreateActionBar(true),
                    gridTable,
                    CreateActionBar(false)
                };

                AddStandardAttributes(div);
                // Puts the entry key on the root element, next to the gadget ID that is passed to
                // Initialize.
                div.Attributes.Add("target", TargetKey);

                return div;
            }
        }

        /// <summary>
        /// With addInput true (the top bar), a label and the name control come first. In Delete
        /// mode the name is shown as encoded text and the buttons are Delete and Cancel. In the
        /// other modes a required-field text box is shown and the buttons are OK and Cancel. Each
        /// button calls a client function with the gadget ID.
        /// </summary>
        private IRenderable CreateActionBar(bool addInput) {
            var div = new V1Div("actionbar");
            var buttons = new V1Span("button-container");
            if(addInput) {
                div.AddControl(new V1Label { _localizer.Resolve("Filter'Name") });
            }
            if(Mode == ContextBuilderMode.Delete) {
                if(addInput) {
                    // The name is added as a raw markup string, so it is HTML-encoded here.
                    div.AddControl(HttpUtility.HtmlEncode(NewFilterName));
                }
                buttons.AddControl(new FlexibleButton(_localizer.Resolve("Link'Delete"), ButtonClass.ButtonType.confirm) { OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ContextBuilder.Delete(#)", ID) });
                buttons.AddControl(new CancelButton() { OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ContextBuilder.Cancel(#)", ID) });
            }
            else {
                if(addInput) {
                    var namebox = new V1TextBox("text") {
                        ID = "namebox",
                        Value = NewFilterName
                    };

                    namebox.AddEventHandler("onkeypress", Web.ScriptSite.FormatScript("V1Next.Gadgets.ContextBuilder.SubmitOnKeyPress(event)"));

                    // ControlToValidate links the validator to the text box by the literal ID
                    // "namebox", so the two must change together.
                    var nameValidator = new V1Span("error") {
                        "&nbsp;*&nbsp;",
                        new RequiredDomValidator(ScriptSite) {
                            ErrorMessage = _localizer.Resolve("Filter'NameRequired"),
                            ControlToValidate = namebox.ID
                        }
                    };

                    div.AddControl(new object[] { namebox, nameValidator });
                }

                buttons.AddControl(new OKButton { OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ContextBuilder.Submit(#)", ID) });
                buttons.AddControl(new CancelButton { OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ContextBuilder.Cancel(#)", ID) });
            }

            div.AddControl(buttons);

            return div;
        }

        /// <summary>
        /// In Add mode this is empty; in Edit and Delete it is Current.Name, so Edit pre-fills the
        /// box with the existing name.
        /// </summary>
        private string NewFilterName {
            get {
                if(_newFilterName == null) {
                    _newFilterName = Mode == ContextBuilderMode.Add ? string.Empty : FilterName;
                }
                return _newFilterName;
            }
        }
        
        private string FilterName {
            get {
                return Current.Name;
            }
        }

        /// <summary>
        /// Enum.Parse matches the settings string to a member name, for example "Edit" gives
        /// ContextBuilderMode.Edit. A null or unmatched string throws. A setting of "Unknown" is
        /// parsed again on every read, because the cache check sees Unknown again.
        /// </summary>
        private ContextBuilderMode Mode {
            get {
                if(_mode == ContextBuilderMode.Unknown) {
                    _mode = (ContextBuilderMode)Enum.Parse(typeof(ContextBuilderMode), Settings.Mode);
                }
                return _mode;
            }
        }

        private MyFilterProfileManager Manager {
            get {
                return _manager ?? (_manager = MyFilterProfileManager.Create());
            }
        }

        /// <summary>
        /// Looks up the entry under TargetKey once. Every IsSelected check in the grid reads this
        /// same cached object.
        /// </summary>
        private IMyFilterEntryWrapper Current {
            get {
                return _current ?? (_current = Manager.GetEntry(TargetKey));
            }
        }

        /// <summary>
        /// Falls back to the request's "Target" value and stores it in Parameters so later reads
        /// skip the request. If neither has it, the result stays null and the request is read again
        /// on every call. A non-string parameter value yields null through the as-cast.
        /// </summary>
        private string TargetKey {
            get {
                if(Parameters["Target"] == null) {
                    Parameters["Target"] = HttpContext.Current.Request["Target"];
                }
                return Parameters["Target"] as string;
            }
        }

        private IRenderable CreateTitleBar() {
            var title = new V1Element(HtmlTextWriterTag.H2) {
                _localizer.Resolve(string.Format("Filter'{0}", Mode))
            };

            return new V1Div("titlebar") {title};
        }

        /// <summary>
        /// The query adds no filter of its own. It selects the display attribute (Name, else
        /// ShortName, else ID) and AssetState when the type defines it. Callers decide which of the
        /// returned assets to show.
        /// </summary>
        private AssetList GetSelectedAssets(IAssetType type) {
            IAttributeDefinition assetState;

            var query = new Query2(type);
            query.Selection.Add(type.NameAttribute ?? type.ShortNameAttribute ?? type.IDAttribute);

            if(type.TryGetAttributeDefinition("AssetState", out assetState)) {
                query.Selection.Add(assetState);
            }

            return _services.Retrieve(query).Assets;
        }

        /// <summary>
        /// The first settings entry for this type that has a non-empty predicate decides
        /// visibility. Entries with an empty predicate are passed over, and a type with no deciding
        /// entry is visible.
        /// </summary>
        private bool IsAssetTypeVisible(IAssetType term) {
            foreach(var info in Settings.IsVisible) {
                if(info.AssetType == term.Token && !string.IsNullOrEmpty(info.Predicate)) {
                    return Predicate.EvaluateToken(info.Predicate);
                }
            }
            return true;
        }

        /// <summary>
        /// For each type the grid adds, in order, a type row, a "none" row and one row per asset.
        /// In Delete mode, unselected types are skipped whole, the "none" row appears only if the
        /// null oid is selected, and only selected assets are listed. The Delete check runs before
        /// the visibility check.
        /// </summary>
        private GridTable CreateGridTable() {
            var table = new GridTable("editFilters");
            table.Attributes.Add("_v1_tree_key", ID);
            table.Attributes.Add("_v1_update_key", ID);
            table.Head.AddRow(CreateHeaderRow());
            foreach(var term in AssetTypeSelection) {
                if(Mode == ContextBuilderMode.Delete && !(Current.IsSelected(term))) {
                    continue;
                }
                if(!IsAssetTypeVisible(term)) {
                    continue;
                }
                table.AddRowToDefaultBody(CreateRowForType(term));

                if(Mode != ContextBuilderMode.Delete || Current.IsNullOidSelected(term)) {
                    table.AddRowToDefaultBody(CreateNullValueRow(term));
                }

                // Issues one retrieval per type that passes both checks.
                var assets = GetSelectedAssets(term);

                foreach(Asset asset in assets) {
                    if(Mode == ContextBuilderMode.Delete && !(Current.IsSelected(asset))) {
                        continue;
                    }
                    table.AddRowToDefaultBody(CreateAssetValueRow(term, asset));
                }
            }
            return table;
        }

        private GridRow CreateHeaderRow() {
            var row = new GridRow();
            row.Attributes.Add("_v1_tree_header", "1");
            row.AddCell(CreateCollapseAllControl());
            return row;
        }

        protected GridCell CreateCollapseAllControl() {
            var expand = new V1Link("expandall");
            var collapse = new V1Link("collapseall");
            collapse.Attributes.Add("onclick", "V1Next.Gadgets.ContextBuilder.CollapseAll(event);");
            expand.Attributes.Add("onclick", "V1Next.Gadgets.ContextBuilder.ExpandAll(event)");
            var text = new V1Label { _localizer.Resolve("Filter'Filters") };
            return new GridCell("header") { expand, collapse, text };
        }

        /// <summary>
        /// A selected type starts expanded, with the class "expander hide" and _v1_expanded="true";
        /// an unselected type gets "expander show". Both the plus icon and the minus icon are
        /// always rendered, and the expander class sits on the link that holds them.
        /// </summary>
        private GridRow CreateRowForType(IAssetType term) {
            var row = new GridRow("gg");
            row.AddClass("nest-0");
            row.Attributes.Add("_v1_type", "AssetType");
            row.Attributes.Add("_v1_key", term.Token);
            row.Attributes.Add("href", GadgetHref);
            
            var expandedClass = "expander show";
            var isChecked = Current.IsSelected(term);
            if(isChecked) {
                expandedClass = "expander hide";
                row.Attributes.Add("_v1_expanded", "true");
            }

            var showhide = new V1Link(expandedClass);
            showhide.Attributes.Add("_v1_expander", "true");
            var plusIcon = new V1Svg(new IconModel("circle-plus"));
            var minusIcon = new V1Svg(new IconModel("circle-minus"));
            var iconSpan = new V1Span("indented icon align-middle");
            iconSpan.AddControl(plusIcon);
            iconSpan.AddControl(minusIcon);
            showhide.AddControl(iconSpan);
            // The IDs of the row and the link are read at this point and baked into the handler
            // string.
            Widget.HookEvent(showhide, "click", "V1Next.Gadgets.ContextBuilder.DynamicExpand('" + row.ID + "','" + showhide.ID + "');");
            var nameCell = row.NewCell("gg asset-type");
            var labelSpan = new V1Span("align-middle icon-line-height inline-block");
            labelSpan.AddControl(_localizer.Resolve(term.DisplayName));
            nameCell.AddControl(new object[] { showhide, "&nbsp;", labelSpan });

            return row;
        }

        private string GadgetHref {
            get {
                // Builds the gadget URL from the gadget path, section index "1", this gadget's ID
                // and a popup flag.
                return _urlResolver.GadgetPath(new{ Path = GadgetPath, SectionIndex = "1", gadgetID = ID, popup = "true" });
            }
        }

        /// <summary>
        /// Greys the label of an asset whose AssetState exists and is not Active. The label is the
        /// formatted display attribute, HTML-encoded, or the localized "Unknown" when the type has
        /// none of Name, ShortName or ID.
        /// </summary>
        private GridRow CreateAssetValueRow(IAssetType term, Asset selected) {
            var name = term.NameAttribute ?? term.ShortNameAttribute ?? term.IDAttribute;

            var unavailable = false;
            IAttributeDefinition assetState;
            if(term.TryGetAttributeDefinition("AssetState", out assetState)) {
                var state = (AssetState)selected.GetAttribute(assetState).Value;
                if(state != AssetState.Active) {
                    unavailable = true;
                }
            }
            
            var label = name == null ? _localizer.Resolve("Unknown") : HttpUtility.HtmlEncode(new AssetFormatter().FormatString(selected, name));

            return CreateCheckRow(term, label, selected.Oid, Current.IsSelected(selected), unavailable);
        }

        private GridRow CreateNullValueRow(IAssetType term) {
            // Uses Oid.Null, so the checkbox's _v1_oid attribute carries the null oid token.
            return CreateCheckRow(term, _localizer.Resolve("RowName'None"), Oid.Null, Current.IsNullOidSelected(term), false);
        }

        /// <summary>
        /// Each value row sits at nest level 1 and points to its type row through _v1_parent, which
        /// holds the type token. The row is hidden when its type is not selected, which matches the
        /// collapsed state given in CreateRowForType. The checkbox carries both the type token and
        /// the oid token for the client, and is disabled in Delete mode.
        /// </summary>
        private GridRow CreateCheckRow(IAssetType term, string label, Oid oid, bool isChecked, bool unavailable) {
            var row = new GridRow("gg");
            row.AddClass("nest-1");
            row.Attributes.Add("_v1_key", oid.Token);
            row.Attributes.Add("_v1_parent", term.Token);

            if(!(Current.IsSelected(term))) {
                row.Attributes.Add("style", "display:none");
            }

            var checkbox = new V1CheckBox(ScriptSite) {
                Checked = isChecked,
                Enabled = Mode != ContextBuilderMode.Delete
            };

            checkbox.Attributes.Add("_v1_assettype", term.Token);
            checkbox.Attributes.Add("_v1_oid", oid.Token);

            var labelControl = new V1Span {label};

            if(unavailable) {
                labelControl.AddClass("disabledname");
            }

            var cell = row.NewCell("gg filter-value");
            // Each PrependControl puts its link at the front, so the two empty links end up before
            // the checkbox and its label.
            cell.PrependControl(new V1Link());
            cell.PrependControl(new V1Link());
            cell.AddControl(new object[] { checkbox, "&nbsp;", labelControl });

            return row;
        }
    }
}
