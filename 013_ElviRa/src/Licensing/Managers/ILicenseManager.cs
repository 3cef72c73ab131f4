using ElviRa.Licensing.Features;

namespace ElviRa.Licensing.Managers
{
    /// <summary>
    /// Licenses are checked along these dimensions.
    /// </summary>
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
    /// Keys for configuration values read through GetConfigurationValue; the members are numbered
    /// by position, so do not reorder them.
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
        AdminHelpCid
    }

    public interface ILicenseManager
    {
        bool IsLicensed(LicenseQuery query);
        string GetConfigurationValue(ConfigurationKey key);
        int DefaultMaxAllowedActiveUsers { get; }
        /// <summary>
        /// Turns off a named feature so that later IsLicensed checks treat it as unlicensed.
        /// </summary>
        void DenyNamedFeature(string featureKey);
    }
}
