/*
 * Renders a multi-value relation attribute either as a list of names or as an editable dropdown
 * driven by client script. GetRenderableControl and GetText call Initialize, which stores the
 * asset Oid, editability, attribute token and config path as gadget parameters. The lazy
 * properties then read these parameters back. If a validvalues parameter is present,
 * TopLevelElement emits the hidden option list of allowed related assets. Otherwise it builds the
 * label table, which in edit mode also registers script with the selected values and the filter.
 * The current values are loaded once per instance and reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(StubSettings))]
    public class MultiValueDropDownGadget : Gadget, IControlBuilder, IRawTextBuilder {

        private readonly ITextLinkBuilder _textLinkBuilder;
        private readonly IUrlResolver _urlResolver;
        /// <summary>
        /// Caches filled lazily by the properties below; Initialize also sets _asset directly from
        /// the control info.
        /// </summary>
        private Oid _assetoid;
        private Asset _asset;
        private IAttributeDefinition _attribdef;
        private AssetList _currentvalues;

        public MultiValueDropDownGadget(ITextLinkBuilder textLinkBuilder, IUrlResolver urlResolver) {
            _textLinkBuilder = textLinkBuilder;
            _urlResolver = urlResolver;
        }

        /// <summary>
        /// Content renders only when the attribute holds at least one related asset. Checking this
        /// also loads and caches the value list.
        /// </summary>
        public override bool WillRenderContent {
            get { return CurrentValuesList().Count > 0; }
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return Helper.GetRelatedValuesNeededAttributes(dietInfo.AttributeDefinition);
        }

        /// <summary>
        /// Configures this instance and wraps it in a container, so the gadget itself renders later
        /// through TopLevelElement.
        /// </summary>
        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            Initialize(info);
            return new V1Container {this};
        }

        private void Initialize(ControlInfo info) {
            bool editable = IsEditable(info);
            _asset = info.Asset;
            var p = new GadgetParameters {
                {"Oid", info.Asset.Oid.Token},
                {"Editable", editable.ToString()},
                {"AttributeDefinition", info.AttributeDefinition.Token},
                {"gadget", info.Config.Path}
            };
            // The filter and required flag are stored only for editable controls. The IsRequired
            // property reads a missing parameter as false.
            if(editable) {
                p.Add("validvaluefilter", ResolveValidValuesFilter(info));
                // The value is required if the attribute definition demands it or if the
                // IsRequired config value parses as true. The config value defaults to false.
                var required = info.AttributeDefinition.IsRequired || Helper.ToBool(info.Config["IsRequired"].Value, false);
                p.Add("IsRequired", required.ToString());
            }
            
            UIFactory.Default.InjectDependencies(this);
            Configure(p);
        }

        /// <summary>
        /// Editing is possible only when the control allows it and neither the asset nor this
        /// attribute on it is read-only.
        /// </summary>
        public bool IsEditable(ControlInfo info) {
            return info.IsEditable && !Helper.IsReadOnly(info.Asset) && !Helper.IsAttributeReadOnly(info.AttributeDefinition, info.Asset);
        }

        /// <summary>
        /// Override point for subclasses. The default builds the filter from the asset and
        /// attribute definition.
        /// </summary>
        protected virtual string ResolveValidValuesFilter(ControlInfo info) {
            return ValidValuesHelper.GetValidValuesFilter(info.Asset, info.AttributeDefinition);
        }

        /// <summary>
        /// HTML-encoded form of GetText for export; GetExportData returns the same text unencoded.
        /// </summary>
        public string GetExportText(ControlInfo info) {
            return HttpUtility.HtmlEncode(GetText(info));
        }

        public object GetExportData(ControlInfo info) {
            return GetText(info);
        }

        /// <summary>
        /// Joins the Helper.GetAssetName names of the current values with commas, so two values
        /// named A and B give A,B.
        /// </summary>
        public string GetText(ControlInfo info) {
            Initialize(info);
            var currentvalues = CurrentValuesList();
            return currentvalues.Select(Helper.GetAssetName).Join(",");
        }

        /// <summary>
        /// Parsed once from the Oid parameter. While that parameter is missing, the field stays
        /// null and the lookup is retried on each read.
        /// </summary>
        private Oid AssetOid {
            get {
                if(_assetoid == null) {
                    var oidtoken = (string)Parameters["Oid"];
                    if(oidtoken != null) {
                        _assetoid = Oid.FromToken(oidtoken, Global.MetaModel);
                    }
                }
                return _assetoid;
            }
        }

        /// <summary>
        /// A null Oid means an unsaved asset, so a blank asset of the attribute's owner type is
        /// created. Otherwise the asset is retrieved, deleted ones included, with this attribute
        /// and whatever the valid-values filter needs.
        /// </summary>
        private Asset Asset {
            get {
                if(_asset == null) {
                    if(AssetOid.IsNull) {
                        _asset = Global.Services.GetNewAsset(AttributeDefinition.AssetType, Oid.Null);
                    } else {
                        var sel = new AttributeSelection {
                            AttributeDefinition, ValidValuesHelper.GetValidValuesNeededAttributes(AttributeDefinition)
                        };
                        _asset = Global.ServicesFrontEnd.Retrieve(AssetOid, sel,
                                                                  ServicesFrontEnd.RetrieveOptions.RetrieveDeleted);
                    }
                }
                return _asset;
            }
        }

        /// <summary>
        /// A missing or empty parameter reads as false. Any other text goes through bool.Parse,
        /// which throws unless the text is true or false.
        /// </summary>
        private bool Editable {
            get {
                var value = (string)Parameters["Editable"];
                return !string.IsNullOrEmpty(value) && bool.Parse(value);
            }
        }

        private bool IsRequired {
            get {
                var value = (string)Parameters["IsRequired"];
                return !string.IsNullOrEmpty(value) && bool.Parse(value);
            }
        }

        /// <summary>
        /// Resolved from the token parameter on first read and cached.
        /// </summary>
        private IAttributeDefinition AttributeDefinition {
            get { return _attribdef ?? (_attribdef = Global.MetaModel.GetAttributeDefinition((string)Parameters["AttributeDefinition"])); }
        }

        /// <summary>
        /// The validvalues parameter switches the output to the option list. Without it, the label
        /// table is rendered.
        /// </summary>
        protected override ICompositeRenderable TopLevelElement {
            get {
                if(Parameters["validvalues"] != null)
                    return CreateDropDown();
                return CreateLabel();
            }
        }

        private ICompositeRenderable CreateDropDown() {
            var ddl = new V1DropDownList("select");
            PopulateDropDown(ddl);
  
            // The select is emitted hidden.
            ddl.Attributes.Add("style", "display: none");
            if (AttributeDefinition.IsMultivalue) {
                ddl.Attributes.Add("multiple", "multiple");
            }
            // Visible rows are capped at ten. The count includes the leading blank item, so three
            // assets give a size of 4.
            ddl.Attributes.Add("size", Math.Min(ddl.Count, 10).ToString());
            return ddl;
        }

        private void PopulateDropDown(V1DropDownList ddl) {
            // A blank item with no value comes before the assets.
            ddl.AddItem(new System.Web.UI.WebControls.ListItem(string.Empty, null));
            var list = GetOidList(AttributeDefinition);
            // Assets are walked as a hierarchy. Each depth level is indented by two non-breaking
            // spaces, so depth 2 gets four. Each option carries the asset's short name in a short
            // attribute.
            list.Recurse((asset, parent, depth) => {
                var name = asset.GetAttribute(asset.AssetType.NameAttribute).Value.ToString();
                var shortname = asset.GetAttribute(asset.AssetType.ShortNameAttribute).Value.ToString();
                var pfx = new string('\u00A0', depth*2);
                var item = new System.Web.UI.WebControls.ListItem(pfx+name, asset.Oid.Token);
                item.Attributes.Add("short", shortname);
                ddl.AddItem(item);
            });
        }

        private ICompositeRenderable CreateLabel() {
            // With no Oid parameter there is nothing to show, so null is returned.
            if(AssetOid == null)
                return null;
            var container = new V1Div();
            container.Attributes.Add("multivaluedropdown", container.ID);

            var table = new GridTable("gadget multivaluedropdown");
            var row = table.NewRowInDefaultBody();
            var labelcell = row.NewCell();

            labelcell.AddControl(container);
            ICompositeRenderable naming = container;
            var currentValues = CurrentValuesList();
            // In edit mode, names go into a text cell beside a dropdown button. A hidden field is
            // added whose ID is given to the script as updaterid and to the validator. A required
            // marker is placed in a second cell of the outer row.
            if (Editable) {
                var hid = new V1Hidden();

                var table2 = new GridTable("dd-table");
                table2.Attributes.Add("cellspacing","0");
                table2.Attributes.Add("cellpadding","0");
                var row2 = table2.NewRowInDefaultBody();
                var textcell = row2.NewCell("ddtext");
                var button = new V1Div("dropdownbutton");
                var buttoncell = row2.NewCell("ddbutton");
                buttoncell.AddControl(button);
                if (IsRequired) {
                    row.NewCell().AddControl(BuildValidator(hid.ID, container.ID));
                }

                IDictionary js = BuildParams(container.ID, textcell.ID, hid.ID, currentValues);
                // The init call is registered once under a fixed key, while each instance
                // registers its own parameter array through Register.
                ScriptSite.RegisterOneTimeScript("MultiValueList_Initialize",
                                                 "V1Next.Gadgets.MultiValueList.Initialize()");
                ScriptSite.RegisterArray("V1Next.Gadgets.MultiValueList.Register", js, "V1Next.Gadgets.MultiValueList.Register(#)");
                // Values are then written into the text cell instead of the outer container.
                naming = textcell;
                container.TabIndex = 50;
                container.Class = "dropdown mvdropdown";
                container.AddControl(table2, hid);
            }

            PopulateValues(naming, currentValues);

            return table;
        }

        /// <summary>
        /// Wraps the required validator in an error span with an asterisk. The message key is
        /// Validation'Required' with the attribute's display name appended.
        /// </summary>
        private IRenderable BuildValidator(string updaterid, string divid) {
            var validator = new MultiValueRequiredDomValidator(ScriptSite,divid,updaterid){
                ErrorMessage = Global.Loc.Resolve("Validation'Required'"+AttributeDefinition.DisplayName)
            };
            var span = new V1Span("error"){"&nbsp;*&nbsp;", validator};
            span.Attributes.Add("error", validator.ControlToValidate);
            return span;
        }

        /// <summary>
        /// Deleted assets are skipped and names are separated by a comma and a space. If nothing
        /// was added, for example because every value is deleted, a non-breaking space is written
        /// instead.
        /// </summary>
        private void PopulateValues(ICompositeRenderable container, AssetList currentvalues) {
            bool didsomething = false;
            foreach(var asset in currentvalues) {
                if(Helper.IsDeleted(asset))
                    continue;
                var name =  asset.GetAttribute(asset.AssetType.NameAttribute).Value.ToString();
                var shortname =  asset.GetAttribute(asset.AssetType.ShortNameAttribute).Value.ToString();
                var isclosed = Helper.IsAssetClosed(asset);
                if(didsomething)
                    container.AddControl(", ");
                string nametoreference = NamePicker(name, shortname);
                // A read-only value becomes a link labelled by NamePicker and flagged when the
                // asset is closed. In edit mode a plain span is shown instead.
                container.AddControl(!Editable
                    ? _textLinkBuilder.CreateReadOnlyControl(asset.Oid, nametoreference, isclosed)
                    : CreateEditableControl(name, shortname, isclosed));
                didsomething = true;
            }
            if(!didsomething)
                container.AddControl("&nbsp;");
        }

        /// <summary>
        /// Chooses the read-only link text. The default is the short name; subclasses may return
        /// the long name.
        /// </summary>
        protected virtual string NamePicker(string longname, string shortname) {
            return shortname;
        }

        /// <summary>
        /// Shows the HTML-encoded short name, adds the disabledname class for closed assets, and
        /// puts the full name in the title attribute.
        /// </summary>
        private static IRenderable CreateEditableControl(string name, string shortName, bool isClosed) {
            var span = new V1Span {
                HttpUtility.HtmlEncode(shortName)
            };
            if(isClosed)
                span.AddClass("disabledname");
            span.Attributes.Add("title", name);
            return span;
        }

        /// <summary>
        /// Collects the values the client script needs. The validvalues key carries the filter
        /// stored by Initialize, not the option list.
        /// </summary>
        private IDictionary BuildParams(string divid, string cellid, string updaterid, AssetList currentvalues) {
            IDictionary js = new System.Collections.Specialized.ListDictionary();
            js["gadget"] = GadgetPath;
            js["href"] = _urlResolver.GadgetPath(GadgetPath);
            js["cellid"] = cellid;
            js["divid"] = divid;
            js["oid"] = Asset.Oid.Token;
            js["AttributeDefinition"] = AttributeDefinition.Token;
            js["validvalues"] = Parameters["validvaluefilter"];
            js["selected"] = GetSelected(currentvalues);
            js["updaterid"] = updaterid;
            return js;
        }

        /// <summary>
        /// Flattens the values into alternating Oid token and short name, so two values give oid1,
        /// short1, oid2, short2. Deleted values are included here.
        /// </summary>
        private static string[] GetSelected(AssetList currentvalues) {
            var result = new string[currentvalues.Count*2];
            for(int i = 0, j = 0; i < currentvalues.Count; i++, j+=2) {
                var asset = currentvalues[i];
                result[j] = asset.Oid.Token;
                result[j + 1] = asset.GetAttribute(asset.AssetType.ShortNameAttribute).Value.ToString();
            }
            return result;
        }

        /// <summary>
        /// Cached after the first call and empty when the attribute has no value. For an unsaved
        /// asset with a null Oid, the values are looked up by ID in the related type.
        /// </summary>
        private AssetList CurrentValuesList() {
            if(_currentvalues != null) return _currentvalues;
            var currentvalues = new AssetList();
            if(Helper.AttributeHasValue(Asset, AttributeDefinition))
                currentvalues = Asset.Oid.IsNull
                    ? GetNewValuesList(AttributeDefinition, Asset)
                    : Helper.BuildRelatedValuesList(AttributeDefinition, Asset);
            return _currentvalues = currentvalues;
        }

        /// <summary>
        /// Queries the related type for assets whose IDs are among the attribute's values. The
        /// selection holds the name, the short name and, if the type has one, its inactive
        /// attribute.
        /// </summary>
        private static AssetList GetNewValuesList(IAttributeDefinition def, Asset asset) {
            var relatedtype = def.RelatedAssetType;
            var attrDefSelection = new AttributeSelection();
            if (relatedtype.NameAttribute != null) {
                attrDefSelection.Add(relatedtype.NameAttribute);
            }
            if (relatedtype.ShortNameAttribute != null) {
                attrDefSelection.Add(relatedtype.ShortNameAttribute);
            }
            IAttributeDefinition additionalAttribute;
            if (Helper.GetInactiveAttributeDefinition(relatedtype, out additionalAttribute)) {
                attrDefSelection.Add(additionalAttribute);
            }
            IQuery2 q = new Query2(relatedtype);
            q.Filter.Include(relatedtype.IDAttribute, asset.GetAttribute(def).Values);
            q.Selection = attrDefSelection;
            return Global.ServicesFrontEnd.Retrieve(q).Assets;
        }

        /// <summary>
        /// Builds the option query. It is hierarchical when the related type has a default
        /// hierarchy attribute, sorted ascending by its default order attribute if any, and
        /// narrowed by the validvalues filter token when one is present.
        /// </summary>
        private AssetList GetOidList(IAttributeDefinition def) {
            var validvAltoken = (string) Parameters["validvalues"];
            var relatedtype = def.RelatedAssetType;
            IQuery2 q = relatedtype.DefaultHierarchyAttribute != null ? new Query2(relatedtype, relatedtype.DefaultHierarchyAttribute) : new Query2(relatedtype);
            if (relatedtype.DefaultOrderByAttribute != null) {
                q.OrderBy = q.OrderBy.MajorSort(relatedtype.DefaultOrderByAttribute, Order.Ascending);
            }
            if(!string.IsNullOrEmpty(validvAltoken)) {
                q.Filter.FromToken(validvAltoken, Global.MetaModel);
            }
            if(relatedtype.NameAttribute != null) {
                q.Selection.Add(relatedtype.NameAttribute);
            }
            if(relatedtype.ShortNameAttribute != null) {
                q.Selection.Add(relatedtype.ShortNameAttribute);
            }
            return Global.ServicesFrontEnd.Retrieve(q).Assets;
        }

        /// <summary>
        /// Client-side required check that calls V1Next.Gadgets.MultiValueList.Validate against the
        /// hidden field.
        /// </summary>
        private class MultiValueRequiredDomValidator: CustomDomValidator {
            private readonly string _divid;
            private readonly string _updaterid;

            public MultiValueRequiredDomValidator(IScriptSite scriptsite, string divid,string updaterid) : base(scriptsite) {
                _divid = divid;
                _updaterid = updaterid;
                ControlToValidate = _updaterid;
                ClientValidationFunction = "V1Next.Gadgets.MultiValueList.Validate";
            }

            /// <summary>
            /// The div and hidden-field IDs are written as _divid and _updaterid attributes just
            /// before the base writes the opening tag.
            /// </summary>
            protected override void PreRenderBeginTag(HtmlTextWriter writer) {
                Attributes.Add("_divid", _divid);
                Attributes.Add("_updaterid", _updaterid);
                base.PreRenderBeginTag(writer);
            }
        }
    }
}
