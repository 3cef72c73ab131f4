/*
 * Builds the shared page for system configuration gadgets. The top-level element either shows a
 * loading placeholder after a successful apply, or lets a subclass fill the form through
 * AddContent using the protected section builders here. The builders tag their inputs with _v1_
 * attributes and script handlers for client code to read. Environment, URL resolver and feature
 * toggles come from the service locator when an instance is created. Localizer, MetaModel and
 * VisibilityManager are settable properties that must be filled before rendering, because the
 * builders call them. Two virtual iterator hooks let subclasses append controls to asset-type and
 * named-feature checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Label = System.Web.UI.WebControls.Label;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Domain;
using ElviRa.Web.Controls.Forms;
using System.Web.UI.HtmlControls;
using ElviRa.Licensing.Managers;
using ElviRa.Licensing;
using ElviRa.Web.Predicates;

namespace ElviRa.Web.Gadgets
{
    public abstract class SystemConfigBaseGadget : Gadget, INeedVisibilityManager, INeedMetaModel, INeedLocalizer
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these three are resolved once per
        /// instance at construction, not at render time.
        /// </summary>
        private readonly bool _isHosted = Locator.Resolve<ElviRa.Web.Config.IEnvironment>().IsHosted;
        private readonly IUrlResolver _urlResolver = Locator.Resolve<IUrlResolver>();
        private readonly ElviRa.Web.Config.FeatureToggles _featureToggles = Locator.Resolve<ElviRa.Web.Config.FeatureToggles>();
        private readonly IRequiredAttributeDefinitionService _requiredAttributeDefinitionService;
        protected SystemConfigBaseGadget(IRequiredAttributeDefinitionService requiredAttributeDefinitionService)
        {
            _requiredAttributeDefinitionService = requiredAttributeDefinitionService;
        }

        /// <summary>
        /// Called by TopLevelElement only when the gadget is not in the applied-without-errors
        /// state; the subclass adds its sections to the given div.
        /// </summary>
        protected abstract void AddContent(V1Div div);

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                var div = new V1Div();
                // The Contains test treats a missing Apply key as false; when present, the value
                // is cast to bool, so it must be stored as a bool.
                var apply = Parameters.Contains("Apply") && (bool)Parameters["Apply"];
                var hasError = Errors.Any();
                // After an apply with no errors, the form is replaced by a loading div and a
                // registered call to JALVERIA.Html.Window.GetSelf(). With errors, or without
                // apply, AddContent rebuilds the full form.
                if (apply && !hasError)
                {
                    div.AddControl("&nbsp;");
                    div.AddClass("loading");
                    ScriptSite.Uses("JALVERIA.Html.Window");
                    ScriptSite.RegisterScript("JALVERIA.Html.Window.GetSelf()");
                }
                else
                {
                    AddContent(div);
                }
                AddStandardAttributes(div);
                SetParameters();
                return div;
            }
        }
        

        #region INeedLocalizer Members

        public ILocalizer Localizer { protected get; set; }

        #endregion

        protected ISystemConfigSettings Settings
        {
            get { return (ISystemConfigSettings)base.Settings; }
        }

        #region INeedMetaModel Members

        public IMetaModel MetaModel { get; set; }

        #endregion

        #region INeedVisibilityManager Members

        public IVisibilityManager VisibilityManager { get; set; }

        #endregion
        
        /// <summary>
        /// Builds the Options section as a one-column grid. Each checkbox has a _v1_options
        /// attribute naming the setting it toggles and starts from the current SystemConfiguration.
        /// The password reset row appears only when the argument is true, and the server base URL
        /// row only when the environment is not hosted.
        /// </summary>
        protected IRenderable Options(bool allowSelfServicePasswordReset)
        {
            var table = new GridTable();
            if (allowSelfServicePasswordReset)
            {
                // Allow password reset checkbox
                var allowSelfServicePasswordResetInput = new V1CheckBox(ScriptSite)
                {
                    Checked = Locator.Resolve<ElviRa.Web.Config.SystemConfiguration>().AllowSelfServicePasswordReset
                };
                allowSelfServicePasswordResetInput.Attributes.Add("_v1_options", "AllowSelfServicePasswordReset");
                var allowSelfServicePasswordResetLabel = new V1Label { allowSelfServicePasswordResetInput, Localizer.Resolve("Config'AllowSelfServicePasswordReset") };
                table.NewRowInDefaultBody().NewCell().AddControl(allowSelfServicePasswordResetLabel);
            }

            // Hide system info checkbox
            var hideSystemInfoInput = new V1CheckBox(ScriptSite) { Checked = Locator.Resolve<ElviRa.Web.Config.SystemConfiguration>().HideSystemInfo };
            hideSystemInfoInput.Attributes.Add("_v1_options", "HideSystemInfo");
            var hideSystemInfoLabel = new V1Label { hideSystemInfoInput, Localizer.Resolve("Config'HideSystemInfo") };
            table.NewRowInDefaultBody().NewCell().AddControl(hideSystemInfoLabel);

            table.NewRowInDefaultBody().NewCell().AddControl("&nbsp;");
            var label = table.NewRowInDefaultBody().NewCell();
            label.AddControl("&nbsp;");
            label.AddControl(new Label { Text = Localizer.Resolve("Config'SelectTimeZone") });
            table.NewRowInDefaultBody().NewCell().AddControl(GetTimeZoneDropDown());
            table.NewRowInDefaultBody().NewCell().AddControl("&nbsp;");

            if (!_isHosted)
            {
                // Base Server URL
                var baseServerUrl = Locator.Resolve<Web.Util.IWebApplicationConfiguration>().ServerBaseUrl;
                var baseServerUrlInput = new V1TextBox("serverBaseUrl") { Value = baseServerUrl };
                baseServerUrlInput.Attributes.Add("onchange", "V1Next.Gadgets.SystemConfigCommon.FieldChanged(this,event);");
                baseServerUrlInput.Attributes["onfocus"] = "V1Next.Gadgets.SystemConfigCommon.SuggestUrlPrefix(this)";
                var validator = new RegexDomValidator(ScriptSite)
                {
                    ControlToValidate = baseServerUrlInput.ID,
                    ErrorMessage = Localizer.Resolve("Config'ServerBaseUrlRegEx"),
                    ValidationExpression = @"https?\://[-a-zA-Z0-9.]+(\:[0-9]+)?"
                };
                var cell = table.NewRowInDefaultBody().NewCell();
                cell.AddControl("&nbsp;");
                cell.AddControl(new Label { Text = Localizer.Resolve("Config'ServerBaseUrl") });
                table.NewRowInDefaultBody().NewCell().AddControl(new object[] { baseServerUrlInput, validator });
            }

            return new V1Div("options section")
            {
                new V1Element(HtmlTextWriterTag.H1) { Localizer.Resolve("Label'Configuration'Options") },
                new V1Div("controls"){table}
            };
        }

        /// <summary>
        /// Lists every time zone the host system reports, with display name as text and Id as
        /// value. It selects the entry whose Id equals the provider's current zone; if none
        /// matches, no selection is set here.
        /// </summary>
        private static DropDownList GetTimeZoneDropDown()
        {
            var timeZoneDdl = new DropDownList { CssClass = "timeZone" };
            var timeZoneId = Locator.Resolve<ITimeZoneProvider>().CurrentTimeZone.Id;
            foreach (var timeZone in TimeZoneInfo.GetSystemTimeZones())
            {
                timeZoneDdl.Items.Add(new ListItem(timeZone.DisplayName, timeZone.Id));
                if (timeZone.Id == timeZoneId)
                {
                    timeZoneDdl.SelectedValue = timeZone.Id;
                }
            }
            return timeZoneDdl;
        }

        protected IRenderable CreateEffortTrackingTable()
        {
            // The initial state comes from Global.EffortTracking; the marker attribute's value is
            // the string "True" produced by true.ToString().
            var trackingCheckbox = new V1CheckBox(ScriptSite) { Checked = Global.EffortTracking };
            trackingCheckbox.Attributes.Add("_v1EffortTracking", true.ToString());

            var table = new GridTable();
            var label = new V1Label { trackingCheckbox, Localizer.Resolve("Checkbox'EffortTracking") };
            table.NewRowInDefaultBody().NewCell().AddControl(label);

            return new V1Div("effortTracking section") {
                new V1Element(HtmlTextWriterTag.H1) { Localizer.Resolve("Label'Configuration'EffortTracking") },
                new V1Div("controls") { table } };
        }

        protected IRenderable CreateTerminologyOverrideTable()
        {
            return new V1Div("terminology section")
            {
                new V1Div()
                {
                    new V1Element(HtmlTextWriterTag.H1) { Localizer.Resolve("Label'Configuration'TerminologyOverride") },
                    new V1Div("controls")
                    {
                        new V1Link("description")
                        {
                            Text = Localizer.Resolve("Description'Configuration'TerminologyOverride"),
                            Href = _urlResolver.PagePath("ConfigureTerminologyPage")
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Both arguments are client-side script strings used as OnClick handlers; only the save
        /// button gets a tracking id.
        /// </summary>
        protected IRenderable CreateButtons(string applyClickCode, string resetClickCode)
        {
            var apply = new FlexibleButton(Localizer.Resolve("Button'Save"), ButtonClass.ButtonType.confirm) { OnClick = applyClickCode };
            var reset = new FlexibleButton(Localizer.Resolve("Button'Cancel"), ButtonClass.ButtonType.cancel) { OnClick = resetClickCode };

            apply.AddAttribute("data-trackingid", "system-settings-save");

            return new V1Div("buttons") { apply, reset };
        }

        protected IRenderable CreateEnabledFeaturesTable()
        {
            var table = new GridTable();

            foreach (var ISystemConfigCheckboxSettings in Settings.Checkboxes)
            {
                IList<object> checkboxForFeature;
                // NamedFeature settings go to the named-feature builder. AssetType, any other
                // value and a null type all fall to the asset-type builder, because a switch on a
                // null string takes the default branch.
                switch (ISystemConfigCheckboxSettings.FeatureConfigType)
                {
                    case "NamedFeature":
                        // ToList runs each lazy builder once, so the Any test and the loop below
                        // do not each repeat its license, visibility and query work.
                        checkboxForFeature = GetCheckboxForNamedFeature(ISystemConfigCheckboxSettings).ToList();
                        break;
                    case "AssetType":
                    default:
                        checkboxForFeature = GetCheckboxForAssetType(ISystemConfigCheckboxSettings).ToList();
                        break;
                }
                // A setting whose builder yielded nothing, such as an unlicensed or hidden
                // feature, adds no row; otherwise all its items share one cell.
                if (checkboxForFeature.Any())
                {
                    var cell = table.NewRowInDefaultBody().NewCell();
                    foreach (var item in checkboxForFeature)
                    {
                        cell.AddControl(item);
                    }
                }
            }

            return new V1Div("toggleAssets section") {
                new V1Element(HtmlTextWriterTag.H1) { Localizer.Resolve("Label'Configuration'Assets") },
                new V1Div("controls") { table } };
        }

        /// <summary>
        /// Yields, in order, the labelled main checkbox, any secondary controls from the subclass
        /// hook, a spacer, the messages whose predicates hold, and a required-attributes note. It
        /// yields nothing when a named licensed feature is not visible, or when none of the
        /// concrete types is licensed. A null LicensedFeature skips the feature check.
        /// </summary>
        private IEnumerable<object> GetCheckboxForAssetType(ISystemConfigCheckboxSettings checkboxSettings)
        {
            var selection = new AssetTypeSelection(checkboxSettings.Value, MetaModel);
            var concrete = selection.Concrete;
            if (checkboxSettings.LicensedFeature == null || checkboxSettings.LicensedFeature.IsFeatureVisible())
            {
                var hasLicensedTypes = concrete.Any(term => term.IsLicensed);
                if (!hasLicensedTypes)
                {
                    yield break;
                }

                // Checked only when every concrete type is visible; with two types and one hidden,
                // it renders unchecked.
                var allVisible = concrete.All(term => VisibilityManager.IsVisible(term));
                var anyRequired = concrete.Any(term => _requiredAttributeDefinitionService.IsAnyAttributeRequired(term, MetaModel));
                // The same concrete token fills both the asset type and license attributes and is
                // handed to the secondary hook.
                var types = concrete.Token;

                var checkBox = new V1CheckBox(ScriptSite) { Checked = allVisible };
                checkBox.Attributes.Add("_v1_feature_config_type", checkboxSettings.FeatureConfigType);
                checkBox.Attributes.Add("_v1_assettype", types);
                checkBox.Attributes.Add("_v1_license", types);
                var caption = Localizer.Resolve(String.Format("CheckBox'ToggleAssets'{0}", checkboxSettings.Value));
                var mainCheckbox = new V1Label { checkBox, caption };
                yield return mainCheckbox;

                foreach (var i in GetSecondaryAssetTypeSetting(checkboxSettings, types))
                {
                    yield return i;
                }

                // The non-short-circuit | evaluates both sides with the same result as ||. The
                // spacer appears whenever messages are configured, even if none of their
                // predicates hold below.
                if (checkboxSettings.Messages.Any() | anyRequired)
                {
                    yield return "&nbsp;";
                }

                foreach (var message in checkboxSettings.Messages)
                {
                    var predicate = message.Predicate;
                    // A message with no predicate is always shown; otherwise its predicate token
                    // must evaluate to true.
                    if (String.IsNullOrEmpty(predicate) || Predicate.EvaluateToken(predicate))
                    {
                        yield return Localizer.Resolve(message.Value);
                    }
                }

                if (anyRequired)
                {
                    yield return Localizer.Resolve(String.Format("Checkbox'ToggleAssets'HasRequired'{0}", checkboxSettings.Value));
                }
            }
        }

        // ReSharper disable once UnusedParameter.Global
        protected virtual IEnumerable<object> GetSecondaryAssetTypeSetting(ISystemConfigCheckboxSettings checkboxSettings, string types)
        {
            // The base hook yields nothing; SystemConfigGadget overrides it for the Goal type.
            yield break;
        }

        /// <summary>
        /// Yields one labelled checkbox, or nothing if the feature is not licensed under the Named
        /// dimension or its feature toggle is off. The checked state reflects whether the feature
        /// is visible now.
        /// </summary>
        private IEnumerable<object> GetCheckboxForNamedFeature(ISystemConfigCheckboxSettings checkboxSettings)
        {
            if (!LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Named, checkboxSettings.LicensedFeature))) yield break;
            if (!_featureToggles.IsFeatureEnabled(checkboxSettings.LicensedFeature)) yield break;
            
            var checkBox = new V1CheckBox(ScriptSite)
            {
                Checked = checkboxSettings.LicensedFeature.IsFeatureVisible(),
            };

            // DisableIf names an attribute definition. A query over that attribute's asset type,
            // selecting only that attribute, is run, and if any returned value is true the
            // checkbox is disabled with the localized DisabledTooltip as its title. Each value's
            // string form must parse as a Boolean, such as "True" or "false".
            if (checkboxSettings.DisableIf != null)
            {
                var attr = MetaModel.GetAttributeDefinition(checkboxSettings.DisableIf);
                var query = new Query2(attr.AssetType);
                query.Selection.Add(attr);
                var apiResults = Global.Services.Retrieve(query);
                var results = apiResults.Assets;
                if (results.Any(result => Boolean.Parse(result.GetAttributeValue(attr).ToString())))
                {
                    checkBox.Enabled = false;
                    checkBox.Attributes.Add("title", Localizer.Resolve(checkboxSettings.DisabledTooltip));
                } 
            }

            checkBox.Attributes.Add("_v1_feature_config_type", checkboxSettings.FeatureConfigType);
            checkBox.Attributes.Add("_v1_licensed_feature", checkboxSettings.LicensedFeature);
            // The tracking id is the fixed prefix plus the feature name, for example
            // system-settings-enable-feature-AI.
            checkBox.Attributes.Add("data-trackingid", "system-settings-enable-feature-" + checkboxSettings.LicensedFeature);
            var caption = Localizer.Resolve(String.Format("CheckBox'ToggleNamedFeature'{0}", checkboxSettings.LicensedFeature));
            var label = new V1Label{ checkBox, caption };
            // Details from the subclass hook go inside the label, after the caption.
            foreach (var item in GetDetailsForNamedFeature(checkboxSettings))
            {
                label.AddControl(item);
            }
            yield return label;
        }

        // ReSharper disable once UnusedParameter.Global
        protected virtual IEnumerable<object> GetDetailsForNamedFeature(ISystemConfigCheckboxSettings checkboxSettings)
        {
            yield break;
        }

        /// <summary>
        /// Returns null unless the environment is hosted.
        /// </summary>
        protected IRenderable CreateAdministrativeContactsSection()
        {
            if (!_isHosted) return null;

            // The textarea starts with the current contacts and reports edits through the shared
            // FieldChanged handler; the email-format error div below starts with the hidden class.
            var textarea = new V1Textarea();
            textarea.Attributes["name"] = "Administrative Contacts";
            textarea.Attributes["rows"] = "10";
            textarea.Attributes["cols"] = "50";
            textarea.Attributes.Add("onchange", "V1Next.Gadgets.SystemConfigCommon.FieldChanged(this,event);");
            textarea.AddControl(Locator.Resolve<ElviRa.Web.Config.SystemConfiguration>().AdministrativeContacts);

            var div = new V1Div("administrative-contacts section");
            div.AddControl(new V1Element(HtmlTextWriterTag.H1) { Localizer.Resolve("Label'Configuration'AdministrativeContacts") });
            div.AddControl(new V1Div("description") { Localizer.Resolve("Description'Configuration'AdministrativeContacts") });
            div.AddControl(textarea);
            div.AddControl(new V1Div("error hidden") { Localizer.Resolve("Validation'EmailFormat'AdministrativeContacts") });

            return div;
        }
    }
}
