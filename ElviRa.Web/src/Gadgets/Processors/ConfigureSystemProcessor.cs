/*
 * Applies a system configuration form, keyed "ConfigureSystem" and gated by the ManageConfig
 * privilege. It first checks guest collaborator dependencies, then saves asset type visibility,
 * named feature visibility, tracking levels, effort tracking and goal style, and finally unloads
 * the application domain. The guest collaborator checks run before any save, so when a check
 * throws, none of the settings are written. The injected services are the only state, and each one
 * is used by a single save step.
 */
namespace ElviRa.Web.Gadgets.Processors {
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Web;
    using ElviRa.EventTracing;
    using Licensing;
    using Licensing.Managers;
    using LicenseExtensions = ElviRa.Licensing.LicenseExtensions;
    using Meta;
    using Services;
    using Web.DomainServices;
    using Web.Util;
    using Web.Visibility;

    public class ConfigureSystemProcessor : ParameterConsumerProcessor {
        private readonly IMetaModel _metaModel;
        private readonly IVisibilityManager _visibilityManager;
        private readonly IRequiredAttributeDefinitionService _requiredAttributeDefinitionService;
        private readonly INamedFeatureVisibilityStore _namedFeatureVisibilityStore;
        private readonly IEffortTrackingSettingManager _effortTrackingSettingManager;
        private readonly IGoalStyleSettingManager _goalStyleSettingManager;
        /// <summary>
        /// Used only by the guest collaborator check: turning guest collaborators on requires email
        /// to be enabled.
        /// </summary>
        private readonly SmtpConfiguration _smtpConfiguration;
        /// <summary>
        /// Used only to count members that would block turning guest collaborators off.
        /// </summary>
        private readonly IMemberService _memberService;

        public ConfigureSystemProcessor(IMetaModel metaModel, IVisibilityManager visibilityManager, IRequiredAttributeDefinitionService requiredAttributeDefinitionService,
            INamedFeatureVisibilityStore namedFeatureVisibilityStore, IEffortTrackingSettingManager effortTrackingSettingManager, IGoalStyleSettingManager goalStyleSettingManager, SmtpConfiguration smtpConfiguration, IMemberService memberService) {
            _metaModel = metaModel;
            _visibilityManager = visibilityManager;
            _requiredAttributeDefinitionService = requiredAttributeDefinitionService;
            _namedFeatureVisibilityStore = namedFeatureVisibilityStore;
            _effortTrackingSettingManager = effortTrackingSettingManager;
            _goalStyleSettingManager = goalStyleSettingManager;
            _smtpConfiguration = smtpConfiguration;
            _memberService = memberService;
        }

        protected override string PropertyName => "ConfigureSystem";

        public override string RequiredPrivilege => "ManageConfig";

        /// <summary>
        /// The payload must hold a "TrackEffort" boolean, because the unboxing cast throws when it
        /// is missing or of another type. The other sections may be absent, and each save step
        /// skips a null section.
        /// </summary>
        protected override void InternalProcess(IDictionary parms, object obj) {
            IDictionary dict = (IDictionary)obj;

            // The dependency check runs only when guest collaborators are licensed in the Named
            // dimension, and it requires a "NamedFeature" section.
            if(LicenseExtensions.IsLicensed("GuestCollaborators", LicenseDimension.Named)) {
                this.PreValidateGuestCollaboratorDependencies((IDictionary)dict["NamedFeature"]);
            }

            // A telemetry context records the logged-in user only when AI is not yet visible and
            // the submitted "AI" flag is true. A missing section, missing key or non-boolean value
            // counts as false.
            if (!VisibilityExtensions.IsFeatureVisible("AI")) {
                var enablingAIM = ((dict["NamedFeature"] as IDictionary)?["AI"] as bool?)
                                  .GetValueOrDefault();

                if (enablingAIM) {
                    TelemetryTransactionTrace.AddContext("v1.aim.enabled.user", Security.LoggedInUser);
                }
            }
            this.SaveAssetTypeVisibilityUpdates((IDictionary)dict["License"]);
            this.SaveNamedFeatureVisibilityUpdates((IDictionary)dict["NamedFeature"]);
            this.SaveTrackingLevels((IDictionary)dict["TrackingLevel"]);
            this.SaveEffortTracking((bool)dict["TrackEffort"]);
            this.SaveGoalStyle(dict["GoalStyle"] as string);

            // Unloading the application domain makes the application restart on the next request,
            // so settings are read again after the saves above.
            HttpRuntime.UnloadAppDomain();
        }

        /// <summary>
        /// A missing or non-boolean "GuestCollaborators" value yields null, and neither check
        /// applies. True fails when email is disabled. False fails while the member count for the
        /// given filter is non-zero.
        /// </summary>
        private void PreValidateGuestCollaboratorDependencies(IDictionary namedFeatures) {
            var enablingGuestCollaborators = namedFeatures["GuestCollaborators"] as bool?;
            if(enablingGuestCollaborators == true && !this._smtpConfiguration.IsEmailEnabled) {
                throw new ConfigurationErrorsException("GuestCollaborator'SmtpError'Message");
            }

            if(enablingGuestCollaborators == false && this._memberService.Count("Member.IsCollaborator='true';Member.AssetState='209'") != 0) {
                throw new ConfigurationErrorsException("GuestCollaborator'GuestsAreStillActive'Message");
            }
        }

        private void SaveAssetTypeVisibilityUpdates(IDictionary assetTypeVisibilityUpdates) {
            if(assetTypeVisibilityUpdates != null) {
                foreach(string assetTypeToken in assetTypeVisibilityUpdates.Keys) {
                    // The value goes through ToString, so both a boxed bool and the text "true" or
                    // "false" parse. Any other text makes bool.Parse throw.
                    var visible = bool.Parse(assetTypeVisibilityUpdates[assetTypeToken].ToString());
                    // One token can stand for several asset types, so each type in the selection
                    // gets the same visibility.
                    var selection = new AssetTypeSelection(assetTypeToken, _metaModel);
                    foreach (var assetType in selection) {
                        if (visible) {
                            _visibilityManager.Show(assetType);
                        }
                        else {
                            // Before a type is hidden, all of its attributes are made optional, so
                            // a hidden type leaves no attribute required.
                            _requiredAttributeDefinitionService.MakeAllAttributesOptional(assetType, _metaModel);
                            _visibilityManager.Hide(assetType);
                        }
                    }
                }
            }
        }

        private void SaveNamedFeatureVisibilityUpdates(IDictionary namedFeatureVisibilityUpdates) {
            if(namedFeatureVisibilityUpdates != null) {
                foreach(string namedFeatureToken in namedFeatureVisibilityUpdates.Keys) {
                    var visible = bool.Parse(namedFeatureVisibilityUpdates[namedFeatureToken].ToString());
                    // Each key becomes a NamedFeature and its parsed flag is written directly to
                    // the store.
                    _namedFeatureVisibilityStore.Write(new NamedFeature(namedFeatureToken), visible);
                }
            }
        }

        private void SaveTrackingLevels(IDictionary trackingLevels) {
            if (trackingLevels != null) {
                // Only the dictionary values are used. Each value must be a string, and keys are
                // ignored.
                foreach (var level in trackingLevels.Values) {
                    _effortTrackingSettingManager.SetTrackingLevel((string)level);
                }
            }
        }

        private void SaveEffortTracking(bool trackEffort) {
            _effortTrackingSettingManager.EffortTrackingSetting = trackEffort;
        }

        private void SaveGoalStyle(string goalStyle) {
            // A null or empty style leaves the current goal style unchanged.
            if(string.IsNullOrEmpty(goalStyle)) {
                return;
            }
            _goalStyleSettingManager.SetGoalStyle(goalStyle);
        }
    }
}
