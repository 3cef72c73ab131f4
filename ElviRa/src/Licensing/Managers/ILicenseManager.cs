/*
 * Licensing contract: the manager answers license queries, hands out configuration strings by key,
 * gives a default active-user limit, and denies a named feature by key. LicenseDimension lists
 * eleven dimension names.
 */
using ElviRa.Licensing.Features;

namespace ElviRa.Licensing.Managers
{
    public enum LicenseDimension
    {
        AssetType,
        ColumnTerm,
        Named,
        MenuItem,
        Rule,
        Calculation,
        Localization,
        Operation,
        Gadget,
        Column,
        ActionItem
    }

    /// <summary>
    /// Members take implicit values 0 to 26 in declaration order, so inserting a key shifts every
    /// later value. The aliases at the end are defined by name, so they follow their targets, e.g.
    /// DefaultMemberRole equals DefaultDefaultRole, 0.
    /// </summary>
    public enum ConfigurationKey
    {
        DefaultDefaultRole,
        DefaultIterationStateCode,
        DefaultIterationAssetState,
        RequiredLandingPage,
        FallbackUsername,
        FallbackPassword,
        DefaultScopeScheduleRelation,
        XlsBasicImportTemplateName,
        XlsAdvancedImportTemplateName,
        ExcludedSqlFolders,
        ProjectNavigatorView,
        MemberDefaultRoleControlBuilder,
        ScopeCanAddChildScopeImplementation,
        EmailRequired,
        MemberPreferencesView,
        CanInviteToProject,
        RolesFilter,
        GettingStartedView,
        AdminOverviewView,
        QualifyingLandingPageNames,
        MustFullyCompleteLandingPage,
        AdminHelpCid,
        // Keys read by the web application that no edition sets.
        AssetSelectMode,
        HighchartsLibraryUrl,
        SaasModEmail,
        RegistrationApiUsername,
        RegistrationApiPassword,

        // Other names callers read the keys above by.
        DefaultMemberRole = DefaultDefaultRole,
        /// <summary>
        /// An alias shares its target's value, so ToString or Enum.GetName on that value may return
        /// either name. A switch also cannot carry case labels for both.
        /// </summary>
        DefaultTimeboxState = DefaultIterationAssetState,
        ClassicImportTemplateName = XlsBasicImportTemplateName,
        AdvancedImportTemplateName = XlsAdvancedImportTemplateName,
        DefaultUserName = FallbackUsername,
        Password = FallbackPassword,
        QualifyingLandingPages = QualifyingLandingPageNames,
        FullyCompleteLandingPageSetupRequired = MustFullyCompleteLandingPage,
        TeamStarterAdminHelp = AdminHelpCid,
        TeamInviteToProject = CanInviteToProject,
        RoleNameMember = RolesFilter,
        EditionView = GettingStartedView,
        Edition = AdminOverviewView
    }

    public interface ILicenseManager
    {
        bool IsLicensed(LicenseQuery query);
        /// <summary>
        /// An alias and its target are the same value here, so they read the same setting.
        /// </summary>
        string GetConfigurationValue(ConfigurationKey key);
        int DefaultMaxAllowedActiveUsers { get; }
        void DenyNamedFeature(string featureKey);
    }
}
