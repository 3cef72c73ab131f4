/*
 * Renders an editable single-value relation drop-down as a div whose attributes carry everything
 * the client-side SingleValueDropDown script uses: the original and current value tokens, a JSON
 * toggle-argument array, hover and detail URL templates, and a mousedown hook. Render rebuilds the
 * whole tree on each call, from CreateEditableControl through CreateDropdownContainer to
 * CreateDropdown and CreateValidation. GetQueryUrl picks the URL the client queries for choices.
 * For the listed Status relations, while the TeamWorkspaces feature is visible, it uses the
 * ValidValues API for an existing asset or a team-filtered data query for a new one; every other
 * case gets a plain data query. The pending-updates dictionary, keyed by attribute token, decides
 * whether the client preloads and whether a hover tooltip is registered, and it can override the
 * team used for filtering.
 */
using System.Collections;
using System.Linq;
using System.Web.UI;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;
using ElviRa.Utility;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    public class EditableDropDown : V1Container {
        /// <summary>
        /// The pendingupdates argument may be null; every reader of _pendingUpdates checks for null
        /// first.
        /// </summary>
        public EditableDropDown(IScriptSite scriptSite, IDictionary pendingupdates, DropDownInfo info, string id) {
            _scriptSite = scriptSite;
            _pendingUpdates = pendingupdates;
            _info = info;
            ID = id;
        }

        protected virtual IRenderable CreateEditableControl() {
            var dropDownDiv = new V1Div("dropdown svdropdown") { ID = ID };
            dropDownDiv.AddClass(Class);

            // The container's own attributes are copied first, so the specific keys set below
            // overwrite any of the same name.
            foreach(string eai in Attributes.Keys)
                dropDownDiv.Attributes[eai] = Attributes[eai];

            dropDownDiv.Attributes["originalvalue"] = _info.OriginalValue;
            dropDownDiv.Attributes["value"] = _info.Value;
            // The toggle attribute holds the JSON array built by BuildClientSideToggleArgs, which
            // the client reads by position.
            dropDownDiv.Attributes["toggle"] = BuildClientSideToggleArgs();
            dropDownDiv.Attributes["onmousedown"] =
                ScriptSite.FormatScript("V1Next.Gadgets.SingleValueDropDown.Toggle(#,event)", ID);

            // Types derived from List, except those derived from Status, get a hover template for
            // their base type and no detail template. Every other related type gets both templates
            // for the type itself.
            if (IsListRelatedAssetType
                && !_info.RelatedType.Is(Global.MetaModel.GetAssetType("Status")))
            {
                dropDownDiv.Attributes["data-hovertemplate"] = ServiceLocator.Locator.Resolve<UrlResolver>().HoverPathTemplate(_info.RelatedType.Base);
            }
            else
            {
                dropDownDiv.Attributes["data-hovertemplate"] = ServiceLocator.Locator.Resolve<UrlResolver>().HoverPathTemplate(_info.RelatedType);
                dropDownDiv.Attributes["data-detailtemplate"] = ServiceLocator.Locator.Resolve<UrlResolver>().DetailPathTemplate(_info.RelatedType);
            }

            // When an edit is pending for this attribute, the client is asked to preload it.
            // CreateDropdown then skips the hover tooltip for the same reason.
            if(HasPendingUpdate)
                _scriptSite.RegisterArray("_v1next_gadgets_singlevaluedropdown_preload", ID, "V1Next.Gadgets.SingleValueDropDown.Preload(#)");

            dropDownDiv.AddControl(CreateDropdownContainer());

            return dropDownDiv;
        }

        /// <summary>
        /// True only when the dictionary exists and holds this attribute's token as a key.
        /// </summary>
        private bool HasPendingUpdate {
            get { return _pendingUpdates != null && _pendingUpdates.Contains(_info.AttributeDefinition.Token); }
        }

        /// <summary>
        /// A client-side required check bound to the drop-down's ID. The ID is also written as an
        /// "_id" attribute so the validation function can find the drop-down.
        /// </summary>
        private class SingleValueRequiredDomValidator : Web.DomValidators.CustomDomValidator {
            private readonly string _id;

            public SingleValueRequiredDomValidator(IScriptSite scriptsite, string id)
                : base(scriptsite) {
                    ControlToValidate = _id = id;
                    ClientValidationFunction = "V1Next.Gadgets.SingleValueDropDown.Validate";
            }

            protected override void PreRenderBeginTag(HtmlTextWriter writer) {
                Attributes.Add("_id", _id);
                base.PreRenderBeginTag(writer);
            }
        }

        /// <summary>
        /// The order of these entries is a positional contract with the client script, so inserting
        /// or reordering entries shifts every later argument. GetMoreQueryUrl can contribute null
        /// here.
        /// </summary>
        protected string BuildClientSideToggleArgs() {
            var args = new object[] {
                _info.AttributeDefinition.Token,
                GetQueryUrl(_info, _pendingUpdates),
                _info.AttributeDefinition.IsRequired,
                _info.DisplayByToken,
                _info.TreeByToken,
                _info.NeedsLocalization,
                _info.NullDisplayText,
                GetMoreQueryUrl(_info),
                IsListRelatedAssetType,
            };

            return Json.Serialize(args);
        }

        protected IRenderable CreateDropdownContainer() {

            // Only a required attribute gets the error-container class. A required-at-close
            // validator sits in an unclassed cell.
            var errorContainerClass = _info.AttributeDefinition.IsRequired ? "dd-error-container" : string.Empty;
            var ddContainer = new GridTable("dd-container");
            var ddContainerRow = ddContainer.NewRowInDefaultBody();
            ddContainerRow.NewCell().AddControl(CreateDropdown());
            ddContainerRow.NewCell(errorContainerClass).AddControl(CreateValidation());


            return ddContainer;
        }

        protected virtual IRenderable CreateDropdown() {
            var dropdownTable = new GridTable("dd-table");
            var dropdownRow = dropdownTable.NewRowInDefaultBody();

            // The text cell and the button derive their IDs from the drop-down ID with "_text" and
            // "_img" suffixes. The button's dropdown attribute points back to the owning ID.
            var ctlText = dropdownRow.NewCell("ddtext");
            ctlText.ID = ID + "_text";
            if(!HasPendingUpdate)
                _scriptSite.RegisterScript("V1Next.Gadgets.SingleValueDropDown.BuildHoverTooltip(#,#,#)", ID, _info.Text, _info.Value);

            // The tabindex makes the button div focusable, so the focus and blur hooks below can
            // fire.
            var dddiv = new V1Div("dropdownbutton") {
                ID = ID + "_img", Attributes = {{"tabindex", "50"}, {"dropdown", ID}}
            };
            Widget.HookEvent(dddiv, "focus", ScriptSite.FormatScript("V1Next.Gadgets.SingleValueDropDown.Focus(#)", ID));
            Widget.HookEvent(dddiv, "blur", ScriptSite.FormatScript("V1Next.Gadgets.SingleValueDropDown.Blur(#)", ID));
            var ctlButton = dropdownRow.NewCell("ddbutton");
            ctlButton.AddControl(dddiv);

            return dropdownTable;
        }

        private bool IsListRelatedAssetType {
            get { return _info.RelatedType.Is(Global.MetaModel.GetAssetType("List")); }
        }

        /// <summary>
        /// Relation tokens whose choices come from the team-process path in GetQueryUrl, and only
        /// while the TeamWorkspaces feature is visible.
        /// </summary>
        private static readonly string[] ApiRelations = {
            "Story.Status",
            "Defect.Status",
            "TestSet.Status",
            "Task.Status",
            "Test.Status",
        };

        /// <summary>
        /// Required takes precedence over required-at-close, so only one validator is ever emitted.
        /// With neither set, an empty container keeps the cell's structure. The message key is the
        /// prefix joined directly to the display name, for example "Validation'Required'Status".
        /// </summary>
        private IRenderable CreateValidation() {
            if(_info.AttributeDefinition.IsRequired) {
                return new V1Span("error") {
                    new SingleValueRequiredDomValidator(_scriptSite, ID) {
                        ErrorMessage = Global.Loc.Resolve("Validation'Required'" + _info.AttributeDefinition.DisplayName)
                    }
                };
            }
            if(_info.IsControlRequiredAtClose) {
                return new V1Span("error") {
                    new SingleValueRequiredDomValidator(_scriptSite, ID) {
                        ErrorMessage = Global.Loc.Resolve("Validation'RequiredAtClose'" + _info.AttributeDefinition.DisplayName)
                    }
                };
            }
            return new V1Container();
        }

        /// <summary>
        /// Returns null when there is no extra filter. The client then receives null in that
        /// position of the toggle arguments.
        /// </summary>
        private static string GetMoreQueryUrl(IDropDownInfo info) {
            if(info.MoreFilterToken != null) {
                return GetRestQueryUrl(info.RelatedTypeToken, info.DisplayByToken, info.TreeByToken, info.MoreFilterToken, info.OrderByToken);
            }
            return null;
        }

        private readonly IScriptSite _scriptSite;
        private readonly IDictionary _pendingUpdates;
        private readonly DropDownInfo _info;

        private static string GetQueryUrl(IDropDownInfo info, IDictionary pendingUpdates) {
            if(StatusUnderTeamProcess(info.AttributeDefinition)) {
                if(!info.AssetOid.IsNull)
                    return GetValidValuesQueryUrl(info.AssetOid, info.AttributeDefinition.Name, info.DisplayByToken, info.OrderByToken, info.AttributeDefinition, pendingUpdates);
                // A new asset has no Oid to ask ValidValues about, so it falls back to a data
                // query that may be narrowed to its team.
                return GetStatusQueryUrlForNewAsset(info.RelatedTypeToken, info.DisplayByToken, info.TreeByToken, info.FilterToken, info.OrderByToken, info.AttributeDefinition, pendingUpdates, info.Asset);
            }
            return GetRestQueryUrl(info.RelatedTypeToken, info.DisplayByToken, info.TreeByToken, info.FilterToken, info.OrderByToken);
        }

        private static bool StatusUnderTeamProcess(IAttributeDefinition attributeDefinition) {
            return VisibilityExtensions.IsFeatureVisible("TeamWorkspaces") && ApiRelations.Contains(attributeDefinition.Token);
        }

        /// <summary>
        /// The team comes from the asset's loaded Team attribute. A pending update keyed by the
        /// owning type's token plus ".Team", for example "Story.Team", overrides it. When that team
        /// has a process, the incoming filter is replaced entirely, not combined, by an
        /// active-state filter on that team.
        /// </summary>
        private static string GetStatusQueryUrlForNewAsset(string relatedType, string displayToken, string treeToken, string filterToken, string orderToken,
            IAttributeDefinition attributeDefinition, IDictionary pendingUpdates, Asset currentAsset)
        {
            var teamProcessService = ServiceLocator.Locator.Resolve<Web.DomainServices.ITeamProcessService>();
            var filterAttribute = attributeDefinition.AssetType.Token + ".Team";
            Oid filterAttribValue = null;
            if (currentAsset != null)
            {
                object filterToTeamValue;
                currentAsset.TryGetAttributeValue(currentAsset.AssetType.GetAttributeDefinition("Team"), out filterToTeamValue);
                filterAttribValue = Helper.ToOid(filterToTeamValue);
            }
            if (pendingUpdates != null && pendingUpdates[filterAttribute] != null) {
                filterAttribValue = Helper.ToOid(pendingUpdates[filterAttribute]);
            }
            if (teamProcessService.HasProcess(filterAttribValue)) {
                filterToken = "AssetState='Active';Team='" + filterAttribValue + "'";
            }

            return GetRestQueryUrl(relatedType, displayToken, treeToken, filterToken, orderToken);
        }

        /// <summary>
        /// The selection is the display-by token, plus the tree-by token after a comma when
        /// present, for example "Name,Parent". Filter and sort are passed as given.
        /// </summary>
        private static string GetRestQueryUrl(string assettypetoken, string displaybytoken, string treebytoken, string filtertoken, string orderbytoken) {
            var attributesToSelect = displaybytoken;
            if(treebytoken != null) {
                attributesToSelect += "," + treebytoken;
            }
            var url = new V1Url("~/rest-1.v1/Data/" + assettypetoken);
            url.SetParameter("sel", attributesToSelect);
            url.SetParameter("where", filtertoken);
            url.SetParameter("sort", orderbytoken);
            return url.ToString();
        }

        /// <summary>
        /// The path is built from the asset's type, its key and the relation name. The tree-by and
        /// filter tokens are not used here. A pending team change is forwarded as the teamoid
        /// parameter, so the choices reflect the unsaved team.
        /// </summary>
        private static string GetValidValuesQueryUrl(Oid assetOid, string relation, string displaybytoken, string orderbytoken, IAttributeDefinition attributeDefinition, IDictionary pendingUpdates) {
            var attributesToSelect = displaybytoken;
            var url = new V1Url("~/api/ValidValues/" + assetOid.AssetType + "/" + assetOid.Key + "/" + relation);
            url.SetParameter("sel", attributesToSelect);
            url.SetParameter("sort", orderbytoken);
            var filterAttribute = attributeDefinition.AssetType.Token + ".Team";
            if(pendingUpdates != null && pendingUpdates[filterAttribute] != null) {
                url.SetParameter("teamoid", Helper.ToOid(pendingUpdates[filterAttribute]).ToString());
            }
            return url.ToString();
        }

        public override void Render(HtmlTextWriter writer) {
            CreateEditableControl().Render(writer);
        }
    }
}
