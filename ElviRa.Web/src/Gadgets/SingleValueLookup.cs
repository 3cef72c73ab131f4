/*
 * Builds the single-select lookup control for a relation attribute, along with its read-only, text
 * and export forms. GetRenderableControl either renders read-only output or, when the field is
 * editable, registers a parameter map with the client-side V1.AssetLookup script and returns a
 * Razor lookup partial plus an optional validator. The current value inside that map comes from
 * CurrentValuesList, which reads the dropdown view model built by the endowment service. The team
 * and compact variants only override display flags: both hide the myself entry and use compact
 * list mode, and the team variant also asks for a refresh on change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using ElviRa.Model;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Models;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ControlManager.Controls.DropDowns;

namespace ElviRa.Web.Gadgets {
    public class TeamSingleValueLookup : SingleValueLookup {
        protected override bool ShowMyself { get { return false; } }
        protected override string ListMode { get { return "compact"; } }
        protected override bool RefreshOnChange { get { return true; } }

        public TeamSingleValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder, 
            IProvideValueFilters filterProvider, IEndowObjects endowmentService, IOidBuilder oidBuilder, ILocalizer localizer) : 
            base(scriptSite, textLinkBuilder, filterProvider, endowmentService, oidBuilder, localizer) {
        }
    }
    
    public class CompactSingleValueLookup : SingleValueLookup {
        protected override bool ShowMyself { get { return false; } }
        protected override string ListMode { get { return "compact"; } }
        
        public CompactSingleValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder, 
            IProvideValueFilters filterProvider, IEndowObjects endowmentService, IOidBuilder oidBuilder, ILocalizer localizer) : 
            base(scriptSite, textLinkBuilder, filterProvider, endowmentService, oidBuilder, localizer) {
        }
    }
    
    public class SingleValueLookup : IControlBuilder, IRawTextBuilder, IValidateRequiredLookup {
        private readonly IScriptSite _scriptSite;
        private readonly ITextLinkBuilder _textLinkBuilder;
        private readonly IProvideValueFilters _filterProvider;
        private readonly IEndowObjects _endowmentService;
        private readonly IOidBuilder _oidBuilder;
        protected readonly ILocalizer Localizer;

        /// <summary>
        /// Defaults for the flags copied into the client parameter map. Subclasses override them to
        /// change the lookup's behaviour without touching the rendering code.
        /// </summary>
        protected virtual bool ShowMyself { get { return true; } }
        protected virtual string ListMode { get { return "normal"; } }
        protected virtual bool RefreshOnChange { get { return false; } }
        private bool ShowSuggestions { get { return true; } }

        public SingleValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder,
            IProvideValueFilters filterProvider, IEndowObjects endowmentService, IOidBuilder oidBuilder, ILocalizer localizer) {
            _scriptSite = scriptSite;
            _textLinkBuilder = textLinkBuilder;
            _filterProvider = filterProvider;
            _endowmentService = endowmentService;
            _oidBuilder = oidBuilder;
            Localizer = localizer;
        }

        /// <summary>
        /// Converts the attribute's raw value to an Oid and falls back to Oid.Null, so callers can
        /// test IsNull instead of checking for null.
        /// </summary>
        private Oid GetOwnerOid(ControlInfo info) {
            return Helper.ToOid(info.GetAttributeValue()) ?? Oid.Null;
        }

        public Controls.V1ControlRenderer GetRenderableControl(ControlInfo info) {
            var ownerOid = GetOwnerOid(info);
            
            if(!IsEditable(info)) {
                return RenderReadonlyControl(info, ownerOid);
            }

            // Three fresh ids link the dropdown div, the updater used by the validators and the
            // hidden input in the Razor partial. The same ids go into both the parameter map and
            // the view dictionary.
            var dropDownID = Gadget.UniqueID();
            var updaterID = Gadget.UniqueID();
            var hiddenOidID = Gadget.UniqueID();
            
            bool attributeIsRequired = info.AttributeDefinition.IsRequired;
            // The field counts as required when either the meta attribute is required or the
            // control's config sets IsRequired. A null config counts as not required.
            bool elementIsRequired =
                info.Config != null && Helper.ToBool(info.Config["IsRequired"].Value, false);
            
            IDictionary parameterMap = new ListDictionary();
            parameterMap["divid"] = dropDownID;
            parameterMap["validvaluesfilter"] = ValidValuesHelper.GetValidValuesFilter2(info.Asset, info.AttributeDefinition);
            parameterMap["suggestionfilter"] = _filterProvider.GetQuickValuesFilter2(info.Asset, info.AttributeDefinition);
            parameterMap["listType"] = "single";
            parameterMap["listMode"] = ListMode;
            parameterMap["showMyself"] = ShowMyself;
            parameterMap["refreshOnChange"] = RefreshOnChange;
            parameterMap["showSuggestions"] = ShowSuggestions;
            parameterMap["allowUnassigned"] = false;
            parameterMap["allowAny"] = false;
            
            parameterMap["currentvalues"] = CurrentValuesList(info);
            parameterMap["assetType"] = info.AttributeDefinition.RelatedAssetType.Token;
            parameterMap["AttributeDefinition"] = info.AttributeDefinition.Token;
            parameterMap["updaterid"] = updaterID;

            // Subtypes of List other than Status use their base type's hover template and get no
            // detail template. Every other related type gets hover and detail templates for its
            // own type.
            if(info.AttributeDefinition.RelatedAssetType.Is(Global.MetaModel.GetAssetType("List")) && !info.AttributeDefinition.RelatedAssetType.Is(Global.MetaModel.GetAssetType("Status"))) {
                parameterMap["hoverTemplate"] = Locator.Resolve<IUrlResolver>().HoverPathTemplate(info.AttributeDefinition
                    .RelatedAssetType.Base);
            }
            else {
                parameterMap["hoverTemplate"] = Locator.Resolve<IUrlResolver>().HoverPathTemplate(info.AttributeDefinition
                    .RelatedAssetType);
                parameterMap["detailTemplate"] = Locator.Resolve<IUrlResolver>().DetailPathTemplate(info.AttributeDefinition
                    .RelatedAssetType);
            }
            
            // The script include is declared before the registration call that consumes the
            // parameter map.
            _scriptSite.Uses("V1.AssetLookup");
            _scriptSite.RegisterArray("V1.AssetLookup.Register", parameterMap, "V1.AssetLookup.Register(#)");

            // The validator slot holds the required validator if the field is required, otherwise
            // the required-at-close validator if that applies, and otherwise null.
            return new V1Container
            {
                RazorUtility.RazorViewRenderable(
                    RazorUtility.Dyn2ViewDict(new { UpdaterId = updaterID, DivId = dropDownID, UiInputId = hiddenOidID, tabindex = "50", lookupType = "single" }),
                    "~/Views/Shared/_asset-lookup.cshtml"),
                attributeIsRequired || elementIsRequired 
                    ? this.BuildRequiredValidator(info, _scriptSite, updaterID)
                    : (info.IsControlRequiredAtClose 
                        ? this.BuildRequiredAtCloseValidator(info, _scriptSite, updaterID) 
                        : null)
            };
        }

        /// <summary>
        /// The control is editable only when the control info allows it and neither the asset nor
        /// this attribute is read-only for that asset. The method is virtual, so subclasses may
        /// change this rule.
        /// </summary>
        public virtual bool IsEditable(ControlInfo info) {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset) && !Helper.IsAttributeReadOnly(info.AttributeDefinition, info.Asset) ;
        }

        /// <summary>
        /// Returns at most one entry, describing the current value for the client list.
        /// </summary>
        private IEnumerable<ListDictionary> CurrentValuesList(ControlInfo info) {
            var dropDownInfoLite = GetInfo(info);
            
            // When access to the value is restricted, the real value is not sent. Instead the
            // client gets a placeholder entry whose oid is the owning asset's type token with id
            // 1, named with the localized AccessRestricted text.
            if(Helper.IsAccessRestricted(info.Asset,info.AttributeDefinition)) {
                return new List<ListDictionary> {
                    new () {
                        {"_oid", info.Asset.AssetType.Token + ":1"},
                        {"name", Localizer.Resolve("AccessRestricted")},
                        {"isClosed", false},
                        {"isAccessRestricted", true}
                    }    
                };
            }
            else {
                var attrName = info.AttributeDefinition.Token;
                // A pending update for this attribute takes precedence over the view model's
                // value, so the client shows the unsaved value.
                var selectedValue = (info.PendingUpdates?[attrName] == null)
                    ? dropDownInfoLite.Value
                    : info.PendingUpdates?[attrName].ToString();

                // A value that builds a null oid yields an empty list, which leaves the lookup
                // with no selection.
                if(_oidBuilder.BuildOidWith(selectedValue).IsNull) {
                    return Enumerable.Empty<ListDictionary>();
                }

                var currentText = dropDownInfoLite.Text;
                // && binds before ||, so the name is re-fetched either when the cached text is
                // blank, or when the view model has an attribute definition and its original value
                // differs from the selected one. For example, a pending update that replaces
                // Story:10 with Story:12 triggers a Name query for Story:12.
                if(string.IsNullOrWhiteSpace(currentText) || dropDownInfoLite.AttributeDefinition != null &&
                   dropDownInfoLite.OriginalValue != selectedValue) {
                    var query = new Query2(Helper.ToOid(selectedValue));
                    query.Selection.Add(query.AssetType.GetAttributeDefinition("Name"));
                    var retriever = Locator.Resolve<IDataRetriever>();
                    var result = retriever.Retrieve(query);
                    // If the query returns no asset, the name is left empty.
                    currentText = result.Assets.Any()
                        ? result.Assets[0].GetAttributeValue(query.AssetType.GetAttributeDefinition("Name")).ToString()
                        : string.Empty;
                }
                
                return new List<ListDictionary>() {
                    new () {
                        {"_oid", selectedValue},
                        {"name", currentText},
                        {"isClosed", dropDownInfoLite.IsRelatedAssetClosed},
                    }
                };
            }
        }
        
        /// <summary>
        /// Export text is HTML-encoded, while GetExportData returns the same text unencoded.
        /// </summary>
        public string GetExportText(ControlInfo info) {
            return HttpUtility.HtmlEncode(GetText(info));
        }

        public object GetExportData(ControlInfo info) {
            return GetText(info);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return Helper.GetRelatedValuesNeededAttributes(dietInfo.AttributeDefinition);
        }

        private IDropDownInfoLite GetInfo(ControlInfo info) {
            return _endowmentService.Endow(info).With<IBuildAViewModel<IDropDownInfoLite>>().Build();
        }

        public string GetText(ControlInfo info) {
            return GetInfo(info).Text;
        }

        /// <summary>
        /// Read-only output is one of three things: the localized access-restricted text, a
        /// non-breaking space for an empty value, or a link to the selected asset built from its
        /// display text and closed state.
        /// </summary>
        private Controls.V1ControlRenderer RenderReadonlyControl(ControlInfo info, Oid selectedValue) {
            if(Helper.IsAccessRestricted(info.Asset,info.AttributeDefinition)) {
                return new V1Container { Localizer.Resolve("AccessRestricted") };
            }
            else {
                if(selectedValue.IsNull) {
                    return new V1Container { "&nbsp;" };
                }

                var span = new V1Span();
                var isClosed = Helper.IsRelatedAssetClosed(info.Asset.GetAttribute(info.AttributeDefinition));
                span.Add(_textLinkBuilder.CreateReadOnlyControl(selectedValue, GetText(info), isClosed));
                return span;
            }
        }
    }
}
