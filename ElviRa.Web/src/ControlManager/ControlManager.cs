/*
 * Chooses, for each attribute definition, the control builder type that renders, exports or
 * describes its value, and gets builder instances from the resolver. The constructor fills
 * mappings in a fixed order: profile-configured types from ControlDefinitions, then fixed
 * per-token builders, then a sequence of predicates. Each predicate registers a static,
 * token-keyed mapping for every matching attribute not yet mapped, and is also kept as a dynamic
 * mapping. Lookups prefer the static mapping; otherwise the first matching dynamic predicate in
 * registration order decides, and a final fallback throws for definitions nothing matches.
 */
using System;
using System.Linq;
using OpenTelemetry.Trace;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.MultiValueLookups;
using ElviRa.Web.Util.ControlManager.Controls;
using ElviRa.Web.Util.ControlManager.Controls.DropDowns;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.ControlManager {
    public class ControlManager : IControlManager {
        private readonly IResolver Resolver;

        /// <summary>
        /// IDs come from a static generator, so every ControlManager instance draws from the same
        /// sequence.
        /// </summary>
        public string UniqueID() { return _uniqueid.Next(); }

        #region Mapping
        /// <summary>
        /// Keyed by attribute token; later writes replace earlier ones, and only profile-parsed
        /// entries carry a config.
        /// </summary>
        private readonly IDictionary<string, StaticMapping> StaticMappings = new Dictionary<string, StaticMapping>();
        /// <summary>
        /// Kept in registration order; the first entry whose predicate matches supplies the builder
        /// type.
        /// </summary>
        private readonly IList<DynamicMapping> DynamicMappings = new List<DynamicMapping>();
        #endregion

        #region Constructor
        public ControlManager(IMetaModel meta, IResolver resolver, ControlDefinitions controls) {
            Resolver = resolver;

            var listType = meta.GetAssetType("List");
            var themeType = meta.GetAssetType("Theme");
            var memberType = meta.GetAssetType("Member");
            var teamType = meta.GetAssetType("Team");
            var milestoneType = meta.GetAssetType("Milestone");
            var epicType = meta.GetAssetType("Epic");
            var strategicThemeType = meta.GetAssetType("StrategicTheme");
            var epicCategoryType = meta.GetAssetType("EpicCategory");
            var testStatusType = meta.GetAssetType("TestStatus");
            var taskStatusType = meta.GetAssetType("TaskStatus");
            var testCategoryType = meta.GetAssetType("TestCategory");
            var taskCategoryType = meta.GetAssetType("TaskCategory");
            var planningLevelType = meta.GetAssetType("PlanningLevel");

            var allocationType = meta.GetAssetType("Allocation");
            var calendarEventCategoryType = meta.GetAssetType("CalendarEventCategory");
            var milestoneCategoryType = meta.GetAssetType("MilestoneCategory");
            var releaseType = meta.GetAssetType("Release");

            // Matched against the full attribute token, not its name, so only these three
            // attributes get colored drop-downs.
            var colorListTypes = new List<string>() { "Epic.Category", "Milestone.Category", "Scope.PlanningLevel" };

            // Profile entries go first; the explicit registrations below then overwrite any
            // profile entry with the same token, dropping its config, and every predicate pass
            // skips tokens already mapped.
            ParseControls(controls.Value, meta);
            RegisterExplicitBuilderDefinitions(meta);

            // Specific text cases are registered before the generic Text builder, since for static
            // mappings the first matching predicate claims the attribute and for dynamic lookups
            // the first match in list order wins.
            RegisterControlBuilders<ListName>(definition => definition.AttributeType == AttributeType.Text && definition.Name == "Name" && definition.AssetType.Is(listType), meta);
            RegisterControlBuilders<TimeboxStateCodeBuilder>(definition => definition.AttributeType == AttributeType.Text && definition.Token.EndsWithOrdinal("State.Code"), meta);
            RegisterControlBuilders<ColorPicker>(definition => definition.AttributeType == AttributeType.Text && definition.Name == "ColorName", meta);

            // TaggedWith gets Tags regardless of attribute type; other multivalue text attributes
            // also use Tags.
            RegisterControlBuilders<Tags>(definition => definition.Name == "TaggedWith", meta);
            RegisterControlBuilders<Tags>(definition => definition.AttributeType == AttributeType.Text && definition.IsMultivalue, meta);

            RegisterControlBuilders<Text>(definition => definition.AttributeType == AttributeType.Text && !definition.IsMultivalue, meta);
            RegisterControlBuilders<RichTextareaBuilder>(definition => definition.AttributeType == AttributeType.LongText, meta);
            RegisterControlBuilders<NumberField>(definition => definition.AttributeType == AttributeType.Numeric, meta);
            RegisterControlBuilders<DateField>(definition => definition.AttributeType == AttributeType.Date, meta);
            RegisterControlBuilders<CheckboxField>(definition => definition.AttributeType == AttributeType.Boolean, meta);

            RegisterControlBuilders<DurationBoxControlBuilder>(definition => definition.AttributeType == AttributeType.Duration, meta);
            // Feature visibility is read each time the predicate runs: once at construction for
            // static mappings, and again on each dynamic lookup, so the two Scope builders can
            // switch for definitions resolved dynamically.
            RegisterControlBuilders<CatalystScopeDropDown>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && definition.Name == "Scope" && !VisibilityExtensions.IsFeatureVisible("AllProjectsNavigatorNode"), meta);
            RegisterControlBuilders<AutoRefreshingSingleValueDropDownWithAutoComplete>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && definition.Name == "Scope" && VisibilityExtensions.IsFeatureVisible("AllProjectsNavigatorNode"), meta);

            // Member, custom and strategic theme checks come in this order, so a custom editable
            // multivalue relation to Member gets MemberMultiValueLookup.
            RegisterControlBuilders<MemberMultiValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && definition.IsMultivalue && definition.RelatedAssetType.Is(memberType), meta);
            RegisterControlBuilders<CustomAttributeMultiValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && definition.IsMultivalue && definition.IsCustom, meta);
            RegisterControlBuilders<StrategicThemeMultiValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && definition.IsMultivalue && definition.RelatedAssetType.Is(strategicThemeType), meta);
            RegisterControlBuilders<SingleValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && definition.RelatedAssetType.Is(memberType), meta);
            RegisterControlBuilders<TeamSingleValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && definition.RelatedAssetType.Is(teamType), meta);
            RegisterControlBuilders<CompactSingleValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && definition.RelatedAssetType.Is(milestoneType), meta);
            RegisterControlBuilders<CompactSingleValueLookup>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && definition.RelatedAssetType.Is(releaseType), meta);
            RegisterControlBuilders<ColoredSingleValueDropDown>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue && colorListTypes.Contains(definition.Token), meta);
            // Checks no attribute type or read-only flag, so it applies to the Allocation Asset
            // attribute in every case; it precedes the catch-all drop-down below.
            RegisterControlBuilders<TextLinkByRelationWithNone>(definition => definition.AssetType == allocationType && definition.Name == "Asset", meta);
            // Catch-all for any editable single-value relation not claimed by a more specific
            // lookup above.
            RegisterControlBuilders<SingleValueDropDown>(definition => definition.AttributeType == AttributeType.Relation && !definition.IsReadOnly && !definition.IsMultivalue, meta);

            RegisterControlBuilders<TextLinkByRelation>(definition => definition.AttributeType == AttributeType.Relation && definition.IsReadOnly && !definition.IsMultivalue, meta);
            // Theme is tested before the generic multivalue relation builder; both match read-only
            // and editable attributes not claimed earlier.
            RegisterControlBuilders<AssetNameMultiValueRelationBuilder>(definition => AttributeType.Relation == definition.AttributeType && definition.IsMultivalue && definition.RelatedAssetType.Is(themeType), meta);
            RegisterControlBuilders<MultiValueRelationBuilder>(definition => AttributeType.Relation == definition.AttributeType && definition.IsMultivalue, meta);
            // Opaque attributes are the last case; anything unmatched reaches the throwing
            // fallback on lookup.
            RegisterControlBuilders<LocalizedText>(definition => definition.AttributeType == AttributeType.Opaque, meta);
        }

        /// <summary>
        /// These tokens are mapped before the predicate passes run, so no predicate replaces them;
        /// their config is null because Register stores none.
        /// </summary>
        private void RegisterExplicitBuilderDefinitions(IMetaModel meta) {
            Register(meta.GetAttributeDefinition("Member.Scopes[AssetState!=\"Closed\"]"), typeof(TruncatingMultiValueRelationBuilder));
            Register(meta.GetAttributeDefinition("Member.DefaultRole"), typeof(DefaultRoleDropDown));
            Register(meta.GetAttributeDefinition("Member.Manager"), typeof(MemberManagerSingleValueLookup));
            Register(meta.GetAttributeDefinition("Member.ConversationsHidden"), typeof(ConversationsHiddenCheckboxField));
            Register(meta.GetAttributeDefinition("Member.IsProtected"), typeof(MemberIsProtectedCheckboxField));
            // The Email builder is swapped only when the licensing setting has a non-blank value.
            var emailWhenModified = LicensingSettings.GetConfigurationValue(ConfigurationKey.SaasModEmail);
            if (!string.IsNullOrWhiteSpace(emailWhenModified)) {
                Register(meta.GetAttributeDefinition("Member.Email"), typeof(EmailRequiredField));
            }
        }

        /// <summary>
        /// Scans every attribute of every asset type per call, so each registration costs a full
        /// pass over the meta model; tokens already present in StaticMappings are left alone.
        /// </summary>
        private void RegisterControlBuilders<T>(Predicate<IAttributeDefinition> condition, IMetaModel meta) where T : IControlBuilder {
            var type = typeof(T);
            foreach (IAssetType assetType in meta.GetAllAssetTypes()) {
                foreach (var definition in assetType.GetAllAttributeDefinitions()) {
                    if (!HasStaticMapping(definition) && condition(definition)) {
                        Register(definition, type);
                    }
                }
            }
            // Always added, even when the scan found matches, so definitions not returned by
            // GetAllAttributeDefinitions can still be matched at lookup time.
            DynamicRegister(condition, type);
        }

        #endregion
        #region Registration

        /// <summary>
        /// Public, so callers can change a mapping after construction; it replaces any existing
        /// entry and clears its config.
        /// </summary>
        public void Register(IAttributeDefinition attributeDefinition, Type controlBuilderType) {
            StaticMappings[attributeDefinition.Token] = new StaticMapping(controlBuilderType, null);
        }

        private void DynamicRegister(Predicate<IAttributeDefinition> condition, Type controlBuilderType) {
            DynamicMappings.Add(new DynamicMapping(condition, controlBuilderType));
        }

        /// <summary>
        /// A duplicate token in the profile keeps the last entry. Type.GetType with a bare type
        /// name searches only the calling assembly and the core library, so types elsewhere need
        /// assembly-qualified names.
        /// </summary>
        private void ParseControls(IEnumerable<ControlDefinition> controls, IMetaModel meta)
        {
            foreach (var controlDefinition in controls)
            {
                ValidateAttributeDefintionToken(controlDefinition.Token, meta);
                var controlType = Type.GetType(controlDefinition.TypeName, false);

                // Unknown type names fail construction rather than being skipped.
                if (controlType == null) {
                    throw new ApplicationException($"Cannot register attribute definition {controlDefinition.Token} with type {controlDefinition.TypeName}");
                }

                StaticMappings[controlDefinition.Token] = new StaticMapping(controlType, controlDefinition.Config);
            }
        }

        /// <summary>
        /// Fails construction for profile tokens the meta model doesn't know; only MetaException is
        /// wrapped, with the original kept as inner exception, and the looked-up definition is
        /// discarded.
        /// </summary>
        private void ValidateAttributeDefintionToken(string token, IMetaModel meta)
        {
            try {
                meta.GetAttributeDefinition(token);
            } catch (MetaException ex) {
                throw new ApplicationException($"Unknown attribute definition: {token}", ex);
            }
        }
        #endregion

        #region Lookup
        public V1ControlRenderer GetRenderableControl(IAttribute attribute, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList) { return GetRenderableControl(attribute.Definition, attribute.Asset, mode, pendingupdates, assetList); }

        /// <summary>
        /// Builds the per-call info, then resolves the builder for the definition and hands the
        /// info to it; GetExport, GetExportData and GetRawText follow the same two steps.
        /// </summary>
        public V1ControlRenderer GetRenderableControl(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList) {
            var info = CreateControlInfo(asset, attribdef, mode, pendingupdates, assetList);
            var builder = GetControlBuilder(attribdef);
            return builder.GetRenderableControl(info);
        }

        public string GetExport(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList) {
            var info = CreateControlInfo(asset, attribdef, mode, pendingupdates, assetList);
            var builder = GetControlBuilder(attribdef);
            return builder.GetExportText(info);
        }

        public object GetExportData(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates,AssetList assetList) {
            var info = CreateControlInfo(asset, attribdef, mode, pendingupdates, assetList);
            var builder = GetControlBuilder(attribdef);
            return builder.GetExportData(info);
        }

        public string GetRawText(IAttributeDefinition attribdef, Asset asset, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList) {
            var info = CreateControlInfo(asset, attribdef, mode, pendingupdates, assetList);
            var builder = GetControlBuilder(attribdef);
            // Builders implementing IRawTextBuilder supply their own plain text; others fall back
            // to export text.
            return builder is IRawTextBuilder
                ? ((IRawTextBuilder)builder).GetText(info)
                : builder.GetExportText(info);
        }

        /// <summary>
        /// asset must not be null, since its type is read. The info's definition is looked up again
        /// by name on the asset's own type, while the config comes from the static mapping of the
        /// passed definition; with no static mapping or a Register entry, Config is null.
        /// </summary>
        public ControlInfo CreateControlInfo(Asset asset, IAttributeDefinition attribdef, ControlInfo.RenderMode mode, IDictionary pendingupdates, AssetList assetList) {
            var info = new ControlInfo {
                Asset = asset,
                Assets = assetList,
                AttributeDefinition = asset.AssetType.GetAttributeDefinition(attribdef.Name),
                Manager = this,
                Config = GetControlBuilderConfig(attribdef),
                Mode = mode,
                PendingUpdates = pendingupdates
            };
            return info;
        }

        /// <summary>
        /// Carries only the definition and config, for callers like GetNeededAttributes that have
        /// no asset.
        /// </summary>
        private ControlInfoLight CreateControlInfoLight(IAttributeDefinition attribdef) {
            var info = new ControlInfoLight {
                AttributeDefinition = attribdef,
                Config = GetControlBuilderConfig(attribdef)
            };
            return info;
        }

        /// <summary>
        /// The throwing fallback isn't in DynamicMappings, so an unsupported definition returns
        /// false here instead of raising the unsupported-definition exception.
        /// </summary>
        public bool SupportsControl(IAttributeDefinition attribdef) {
            if (attribdef == null) {
                return false;
            }
            return HasStaticMapping(attribdef) || HasDynamicMapping(attribdef);
        }

        private bool HasStaticMapping(IAttributeDefinition attribdef) { return StaticMappings.ContainsKey(attribdef.Token); }

        private bool HasDynamicMapping(IAttributeDefinition definition) { return DynamicMappings.Any(mapping => mapping.Matching(definition)); }

        public bool SupportsControl(IAttribute attribute) {
            if (attribute == null) {
                return false;
            }
            return SupportsControl(attribute.Definition);
        }

        /// <summary>
        /// Uses the light info, so the builder must work out its needed attributes without an
        /// asset.
        /// </summary>
        public AttributeSelection GetNeededAttributes(IAttributeDefinition attribdef) {
            var info = CreateControlInfoLight(attribdef);
            return GetControlBuilder(attribdef).GetNeededAttributes(info);
        }

        #endregion
        #region Controlbuilder lookup
        private IProfile GetControlBuilderConfig(IAttributeDefinition definition) { return GetStaticMapping(definition).Config; }

        /// <summary>
        /// Missing tokens return a shared mapping with null type and null config, which lets
        /// GetControlBuilderType fall through to the dynamic list.
        /// </summary>
        private StaticMapping GetStaticMapping(IAttributeDefinition definition) {
            if (!HasStaticMapping(definition)) {
                return EmptyStaticMapping;
            }
            return StaticMappings[definition.Token];
        }

        /// <summary>
        /// Throws ApplicationException via the fallback when no mapping matches the definition.
        /// </summary>
        public IControlBuilder GetControlBuilder(IAttributeDefinition definition) { return Resolver.Resolve<IControlBuilder>(GetControlBuilderType(definition)); }

        /// <summary>
        /// Example: Member.Manager has a static type, so no predicate runs; a definition missing
        /// from StaticMappings gets the type of the first matching dynamic predicate.
        /// </summary>
        public Type GetControlBuilderType(IAttributeDefinition definition) { return GetStaticMapping(definition).ControlBuilderType ?? DynamicGetControlBuilderType(definition); }

        /// <summary>
        /// First stops at the first match, so the throwing fallback predicate runs only when every
        /// dynamic predicate returned false; First therefore never reports an empty sequence
        /// itself.
        /// </summary>
        private Type DynamicGetControlBuilderType(IAttributeDefinition definition) { return DynamicMappings.Concat(NotSupported).First(mapping => mapping.Matching(definition)).ControlBuilderType; }
        #endregion

        private readonly static StaticMapping EmptyStaticMapping = new StaticMapping(null, null);
        private readonly static Unique _uniqueid = new Unique("CM_", 'a', 'z');
        /// <summary>
        /// Its predicate throws with the token instead of returning, turning no match into a
        /// descriptive error; its null type is never read.
        /// </summary>
        private readonly static IEnumerable<DynamicMapping> NotSupported = new[]{
            new DynamicMapping(
                definition => { throw new ApplicationException("Unsupported attribute definition: " + definition.Token);},
                null)
        };
    }
}
