/*
 * Assembles the main system configuration page. AddContent registers a one-time client initializer
 * and then adds, in order: save and cancel buttons, enabled features, options, effort tracking,
 * the terminology and tracking level sections when those features are visible, administrative
 * contacts, and feature guidance. It fills the base class hooks, so the Goal asset type gains a
 * legacy goal style checkbox and the AI named feature gains a warning with a documentation link.
 * The tracking level section offers Story and Defect drop-downs preselected from the effort
 * tracking settings.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Injection;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Domain;
using ElviRa.Licensing.Managers;
using ElviRa.Licensing;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(SystemConfigSettings))]
    public class SystemConfigGadget : SystemConfigBaseGadget, INeedCapacityLevelManager
    {
        /// <summary>
        /// Only the required-attribute service goes to the base constructor; the security check,
        /// feature guidance and the two setting managers stay in this class.
        /// </summary>
        public SystemConfigGadget(ISecurity security, IRequiredAttributeDefinitionService requiredAttributeDefinitionService, IEffortTrackingSettingManager trackingInfo, IGoalStyleSettingManager goalStyleInfo, FeatureGuidanceInstrumentation featureGuidance) : base(requiredAttributeDefinitionService)
        {
            _security = security;
            _featureGuidance = featureGuidance;
            TrackingInfo = trackingInfo;
            GoalStyleInfo = goalStyleInfo;
        }

        private readonly ISecurity _security;
        private readonly FeatureGuidanceInstrumentation _featureGuidance;

        private IEffortTrackingSettingManager TrackingInfo { get; set; }
        private IGoalStyleSettingManager GoalStyleInfo { get; set; }
        public ICapacityLevelManager CapacityLevelManager { get; set; }

        protected override void AddContent(V1Div div)
        {
            this.ScriptSite.RegisterOneTimeScript("V1Next.Gadgets.SystemConfig.Initialize", "V1Next.Gadgets.SystemConfig.Initialize();");
            // The button scripts pass the clicked element to the client SystemConfig Apply and
            // Reset functions.
            div.AddControl(CreateButtons("V1Next.Gadgets.SystemConfig.Apply(this);", "V1Next.Gadgets.SystemConfig.Reset(this);"));
            div.AddControl(CreateEnabledFeaturesTable());
            // Self-service password reset is offered only when single sign-on is off.
            div.AddControl(Options(!_security.IsSingleSignOn));
            div.AddControl(CreateEffortTrackingTable());

            if(VisibilityExtensions.IsFeatureVisible("TerminologyOverride"))
            {
                div.AddControl(CreateTerminologyOverrideTable());
            }
            if (VisibilityExtensions.IsFeatureVisible("TrackingLevel"))
            {
                div.AddControl(CreateTrackingLevelControls());
            }
            // Both builders can return null: administrative contacts outside a hosted environment,
            // and feature guidance when it is not configurable.
            div.AddControl(CreateAdministrativeContactsSection());
            div.AddControl(CreateFeatureGuidanceSection());
        }

        private IRenderable CreateTrackingLevelControls()
        {
            return new V1Div("trackingLevel section") {
                new V1Div() {
                    new V1Element(HtmlTextWriterTag.H1) { Localizer.Resolve("Title'Configure'Tracking") },
                    new V1Div("description") { Localizer.Resolve("Description'Configure'Tracking") }
                    },
                new V1Fieldset("controls") {
                    new V1Ol()
                    {
                        GetStoryTracking(),
                        GetDefectTracking()
                    }
                }};
        }

        /// <summary>
        /// Option values pair the asset type with a level, such as Story:On. The first tracking
        /// level that matches an option wins: with levels Defect:Off and Story:Mix, Defect:Off has
        /// no Story option, so Story:Mix is chosen. With no match, no value is set.
        /// </summary>
        private object GetStoryTracking()
        {
            var trackingInput = new DropDownList();
            trackingInput.CssClass = "select";
            trackingInput.Attributes.Add("_v1_trackingLevel", "Story");
            trackingInput.Items.Add(new ListItem(Localizer.Resolve("Label'Tracking'Story"), "Story:On"));
            trackingInput.Items.Add(new ListItem(Localizer.Resolve("Label'Tracking'Story'TaskAndTest"), "Story:Off"));
            trackingInput.Items.Add(new ListItem(Localizer.Resolve("Label'Tracking'Story'Both"), "Story:Mix"));
            foreach (var level in TrackingInfo.TrackingLevels)
            {
                if (trackingInput.Items.FindByValue(level) != null)
                {
                    trackingInput.SelectedValue = level;
                    break;
                }
            }
            return WrapInput("Story", trackingInput);
        }

        /// <summary>
        /// Mirrors GetStoryTracking with Defect values, so one level list preselects both
        /// drop-downs independently.
        /// </summary>
        private object GetDefectTracking()
        {
            var trackingInput = new DropDownList();
            trackingInput.CssClass = "select";
            trackingInput.Attributes.Add("_v1_trackingLevel", "Defect");
            trackingInput.Items.Add(new ListItem(Localizer.Resolve("Label'Tracking'Defect"), "Defect:On"));
            trackingInput.Items.Add(new ListItem(Localizer.Resolve("Label'Tracking'Defect'TaskAndTest"), "Defect:Off"));
            trackingInput.Items.Add(new ListItem(Localizer.Resolve("Label'Tracking'Defect'Both"), "Defect:Mix"));
            foreach (var level in TrackingInfo.TrackingLevels)
            {
                if (trackingInput.Items.FindByValue(level) != null)
                {
                    trackingInput.SelectedValue = level;
                    break;
                }
            }
            return WrapInput("Defect", trackingInput);
        }

        private object WrapInput(string assetTypeToken, DropDownList trackingInput)
        {
            // The asset type token itself is localized as the label text.
            var label = new V1Label { Localizer.Resolve(assetTypeToken) };
            return new V1Li { label, "&nbsp;", trackingInput };
        }

        protected override IEnumerable<object> GetSecondaryAssetTypeSetting(ISystemConfigCheckboxSettings checkboxSettings, string types)
        {
            // Only the Goal setting gets a secondary control; every other asset type yields
            // nothing.
            if (checkboxSettings.Value == "Goal")
            {
                var style = GoalStyleInfo.GoalStyleSetting.ToString();

                // Checked when the current goal style's name equals GoalStyle.Legacy's name. The
                // value attribute carries that name, and _v1_goalstyle carries the concrete asset
                // type token.
                var checkBoxControl = new V1CheckBox(this.ScriptSite)
                {
                    Checked = style == GoalStyle.Legacy.ToString(),
                };
                checkBoxControl.Attributes.Add("_v1_goalstyle", types);
                checkBoxControl.Attributes.Add("value", GoalStyle.Legacy.ToString());

                var checkBoxWrapper = new V1Div();
                checkBoxWrapper.AddClass("checkbox-secondary-choice");
                checkBoxWrapper.AddControl(new object[] { checkBoxControl, Localizer.Resolve("Label'Configuration'GoalStyle'Legacy") });
                yield return checkBoxWrapper;
            }
        }

        protected override IEnumerable<object> GetDetailsForNamedFeature(ISystemConfigCheckboxSettings checkboxSettings)
        {
            // Only the AI feature gets details: localized warning text, plus a link whose URL is
            // itself a localized resource, opened with target _blank.
            if (checkboxSettings.LicensedFeature == "AI")
            {
                var documentation = new V1Link
                {
                    Href = Localizer.Resolve("MemberPreferences'AIMEnabled'DocumentationUrl"),
                    Text = Localizer.Resolve("MemberPreferences'AIMEnabled'DocumentationLink"),
                    Target = "_blank"
                };

                var detailsWrapper = new V1Span("named-features-details")
                {
                    Localizer.Resolve("MemberPreferences'AIMEnabled'WarningText"),
                    documentation
                };

                yield return detailsWrapper;
            }
        }

        /// <summary>
        /// Returns null unless feature guidance is configurable. The checkbox carries the same
        /// NamedFeature attributes as the named-feature checkboxes, with FeatureGuidance as the
        /// feature, and is checked when that feature is currently visible.
        /// </summary>
        IRenderable CreateFeatureGuidanceSection()
        {
            if (!_featureGuidance.IsConfigurable) return null;

            var token = "FeatureGuidance";
            var header = Localizer.Resolve("Label'Configuration'" + token);
            var description = Localizer.Resolve("Description'Configuration'" + token);
            var isVisible = VisibilityExtensions.IsFeatureVisible(token);

            return new V1Div("feature-guidance section")
            {
                new V1Element(HtmlTextWriterTag.H1) { header },
                new V1Label
                {
                    new V1CheckBox(ScriptSite)
                    {
                        Checked = isVisible,
                        Attributes =
                        {
                            { "_v1_feature_config_type", "NamedFeature" },
                            { "_v1_licensed_feature", token }
                        }
                    },
                    description
                }
            };
        }
    }
}
