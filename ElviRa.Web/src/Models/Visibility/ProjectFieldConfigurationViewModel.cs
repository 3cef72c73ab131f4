/*
 * Builds a field configuration view model for one project scope. The constructor loads that
 * scope's configuration from the service into the base model, and WorkspaceMessage asks the nested
 * message class to describe who owns the scope's scheme.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Visibility
{
    public class ProjectFieldConfigurationViewModel : FieldConfigurationViewModel
    {
        private readonly IProjectFieldConfigurationService _projectFieldConfigSvc;
        private readonly string _scopeToken;
        private ProjectFieldConfigurationMessage _messageFormat;

        public ProjectFieldConfigurationViewModel(IProjectFieldConfigurationService projectFieldConfigSvc, string scopeToken, ILocalizer localizer) : base(localizer)
        {
            _projectFieldConfigSvc = projectFieldConfigSvc;
            _scopeToken = scopeToken;
            _model = _projectFieldConfigSvc.GetConfiguration(scopeToken);
            _messageFormat = new ProjectFieldConfigurationMessage(_projectFieldConfigSvc, _localizer);
        }

        /// <summary>
        /// Recomputed on every read, so each read asks the service for the scope again.
        /// </summary>
        public override string WorkspaceMessage => _messageFormat.WorkspaceMessage(_scopeToken);

        public class ProjectFieldConfigurationMessage
        {
            private readonly IProjectFieldConfigurationService _projectFieldConfiguration;
            private readonly ILocalizer _localizer;

            public ProjectFieldConfigurationMessage(IProjectFieldConfigurationService projectFieldConfiguration, ILocalizer localizer)
            {
                _projectFieldConfiguration = projectFieldConfiguration;
                _localizer = localizer;
            }

            public string WorkspaceMessage(string scopeToken)
            {
                var scope = _projectFieldConfiguration.GetScope(scopeToken);

                // With no scheme owner at all, the higher-project message is returned. Otherwise
                // the text depends on whether the scope owns the scheme itself.
                if(!scope.HasSchemeOwner)
                {
                    return _localizer.Resolve("Message'Following'Higher'Project");
                }

                var message = scope.OwnsScheme ? _localizer.Resolve("Message'Project'Workspace") : _localizer.Resolve("Message'Following'Project'Workspace");

                // A null SchemeOwner prints as empty quotes, giving text such as message: ''.
                return $"{message}: '{scope.SchemeOwner ?? string.Empty}'";
            }
        }
    }
}
