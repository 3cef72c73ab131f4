/*
 * Configuration presets for lookup filters. The abstract Configuration adds an asset type, a
 * script name and display options to BaseRenderer.Configuration. It counts as visible when no
 * asset type is set or when that type is visible. MemberConfiguration fixes the asset type to
 * Member and adds myself, refresh and callback options. Each concrete preset sets its label key,
 * asset type, script and options in its constructor. Derived presets run their base constructors
 * first, then override only what differs.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Util.Filters.Renderers
{
    public class LookupFilterConfiguration
    {
        public abstract class Configuration : BaseRenderer.Configuration
        {
            public string AssetType { get; set; }
            public string ScriptName { get; set; }
            public bool ShowUnAssigned { get; set; }
            public bool ShowSuggestions { get; set; }
            public string UnassignedValueLabel { get; set; }
            public bool AllowReset { get; set; }
            public bool ShowCompactRows { get; set; }

            /// <summary>
            /// A null or empty AssetType counts as visible. Otherwise the name is resolved to an
            /// asset type and that type's visibility is checked.
            /// </summary>
            public bool IsVisible => string.IsNullOrEmpty(AssetType) || AssetType.ToAssetType().IsVisible();
        }

        public abstract class MemberConfiguration : Configuration
        {
            public bool ShowMyself { get; set; }
            public bool ShouldNotRefreshBoardOnApplyFilter { get; set; }
            public string CallbackFunctionOnApplyFilter { get; set; }

            /// <summary>
            /// It is protected, so only subclasses construct it, and each of them starts with
            /// AssetType set to "Member".
            /// </summary>
            protected MemberConfiguration()
            {
                AssetType = "Member";
            }
        }

        /// <summary>
        /// Epic lookups show an Unassigned choice and turn suggestions off.
        /// </summary>
        public class EpicConfiguration : Configuration
        {
            public EpicConfiguration() : base()
            {
                Label = "AttributeDefinition'Super'Workitem";
                AssetType = "Epic";
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
                ShowUnAssigned = true;
                UnassignedValueLabel = "Unassigned";
                ShowSuggestions = false;
            }
        }

        public class EpicRootConfiguration : Configuration
        {
            public EpicRootConfiguration() : base()
            {
                Label = "ColumnHeading'EpicRoot";
                AssetType = "Epic";
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
                ShowUnAssigned = true;
                UnassignedValueLabel = "Unassigned";
                ShowSuggestions = false;
            }
        }

        /// <summary>
        /// ShowSuggestions is never set here, so it keeps its default of false.
        /// </summary>
        public class StrategicThemeConfiguration : Configuration
        {
            public StrategicThemeConfiguration() : base()
            {
                Label = "AttributeDefinition'StrategicTheme";
                AssetType = "StrategicTheme";
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
                ShowUnAssigned = true;
                UnassignedValueLabel = "Unassigned";
            }
        }

        public class TaggedWithConfiguration : Configuration
        {
            public TaggedWithConfiguration() : base()
            {
                Label = "AttributeDefinition'TaggedWith";
                AssetType = "Epic";
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
                ShowUnAssigned = true;
                UnassignedValueLabel = "Unassigned";
            }
        }

        /// <summary>
        /// AssetType "Member" is inherited from MemberConfiguration, and visibility is tied to the
        /// "OwnerFilterEnabled" predicate.
        /// </summary>
        public class OwnerConfiguration : MemberConfiguration
        {
            public OwnerConfiguration() : base()
            {
                Label = "Dropdown'Owner";
                AutoPostBack = true;
                ShowUnAssigned = true;
                ShowMyself = true;
                UnassignedValueLabel = "Unassigned";
                VisiblePredicateName = "OwnerFilterEnabled";
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
            }

            /// <summary>
            /// This hides the base IsVisible rather than overriding it. Code holding a
            /// Configuration reference gets the asset-type check, while code holding an
            /// OwnerConfiguration or subclass gets this predicate check. A null predicate name
            /// counts as visible.
            /// </summary>
            public bool IsVisible => VisiblePredicateName == null || Predicate.EvaluateToken(VisiblePredicateName);
        }

        /// <summary>
        /// OwnerConfiguration's constructor runs first, so AutoPostBack true and the "Unassigned"
        /// label carry over. This constructor then turns the unassigned choice off.
        /// </summary>
        public class TimesheetMemberConfiguration : OwnerConfiguration
        {
            public TimesheetMemberConfiguration()
            {
                Label = "Dropdown'Member";
                ShowUnAssigned = false;
                ShowMyself = true;
                VisiblePredicateName = "OwnerFilterEnabled";
                ShowSuggestions = false;
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
            }
        }

        /// <summary>
        /// Keeps all of TimesheetMemberConfiguration's settings and swaps only the label and the
        /// visibility predicate.
        /// </summary>
        public class ChangedByConfiguration : TimesheetMemberConfiguration
        {
            public ChangedByConfiguration()
            {
                Label = "Dropdown'ChangedBy";
                VisiblePredicateName = "ChangedByFilterEnabled";
            }
        }

        /// <summary>
        /// The Backlog lookup shows neither an unassigned choice nor suggestions, and it leaves
        /// UnassignedValueLabel unset.
        /// </summary>
        public class BacklogConfiguration : Configuration
        {
            public BacklogConfiguration() : base()
            {
                Label = "PrimaryWorkitem";
                AssetType = "PrimaryWorkitem";
                ScriptName = "V1Next.Common.Filters.AssetLookupFilter";
                AllowReset = true;
                ShowUnAssigned = false;
                ShowSuggestions = false;
            }
        }
    }
}
