/*
 * Builds the project field configuration page model: selectable scopes, the initially selected
 * scope, whether the scheme feature is on, the initial project's scheme and its owner, and
 * localized messages. One constructor only wraps given scopes; the other queries the field
 * configuration and scheme services. Both set the localizer, since every message property depends
 * on it.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    public class ProjectConfigurationViewModel
    {
        private readonly ILocalizer _localizer;
        private readonly IProjectFieldConfigurationService _projectFieldConfigSvc;
        private readonly ISchemeService _schemeService;

        public ProjectConfigurationViewModel(ILocalizer localizer, IEnumerable<ScopeForSelectList> scopes)
        {
            _localizer = localizer;
            Scopes = new FieldConfigurationScopes(scopes).Items;
        }
        public ProjectConfigurationViewModel(IProjectFieldConfigurationService projectFieldConfigSvc, ISchemeService schemeService, ILocalizer localizer)
        {
            _localizer = localizer;
            _projectFieldConfigSvc = projectFieldConfigSvc;
            _schemeService = schemeService;
            var scopes = _projectFieldConfigSvc.GetAllProjectSelectionScopes();
            // With no scopes, the selected scope, feature flag, scheme and owner keep their
            // defaults, and HasAnyProjects later reports false.
            if (scopes.Any())
            {
                // The initial project is looked up from the initially selected scope and supplies
                // both the scheme and its owner below.
                var initialProject = _projectFieldConfigSvc.GetInitiallySelectedProject(_projectFieldConfigSvc.GetInitialSelectedScope(scopes));

                SelectedScope = _projectFieldConfigSvc.GetInitialSelectedScope(scopes);
                IsFeatureEnabled = _schemeService.IsEnabled();
                SchemeOwner = initialProject.SchemeOwner;
                Scheme = initialProject.Scheme;
            }
            Scopes = new FieldConfigurationScopes(scopes).Items;
        }

        public string SelectedScope { get; set; }
        public IEnumerable<FieldConfigurationScopeSelectListItem> Scopes { get; set; }
        public bool IsFeatureEnabled { get; set; }
        public string SchemeOwner { get; set; }
        public Oid Scheme { get; set; }
        public string ManageAssetsMessage
        {
            get {
                var prefix = SchemeIsVisible ? _localizer.Resolve("Message'Manage'Assets'For") : string.Empty;
                // With no owner, prefix and owner text are both empty, so the result is a single
                // space; with owner Alpha it is the localized prefix, a space, then 'Alpha' in
                // single quotes.
                return $"{prefix} {SchemeOwnerText}"; 
            }
        }

        public string WorkspacesDisabledMessage => _localizer.Resolve("Message'Workspaces'Disabled");

        public string SystemConfigurationMessage => _localizer.Resolve("Message'System'Configuration");

        public string ConfigureSystemPageUrl => PermaLinkHelper.GetURL("ConfigureSystemPage");

        protected string SchemeOwnerText => SchemeIsVisible ? $"'{SchemeOwner}'" : string.Empty;

        protected bool SchemeIsVisible => !string.IsNullOrEmpty(SchemeOwner);

        public bool HasAnyProjects => Scopes.Any();

        public string NoAvailableProjectsMessage => _localizer.Resolve("Message'No'Accessible'Projects");
    }
}
