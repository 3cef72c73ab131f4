/*
 * Builds the view model for the project workspace page and passes configuration saves and scope
 * lists straight to the field configuration service. BuildProjectWorkspaceViewModel drives the
 * flow: it loads the open projects sorted by name, works out a selected scope when the caller
 * gives none, and builds the tree with ManageConfig rights for each node. It then adds the field
 * configuration and scheme of that scope, the localized texts and the callback URLs. When no
 * projects come back it stops early and returns only the toggle and the texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Builds the project workspace page: the project tree, the field configuration of the selected
    /// scope, localized texts and the URLs the client calls back.
    /// </summary>
    public class ProjectWorkspaceAssetsService : IProjectWorkspaceAssetsService
    {
        /// <summary>
        /// Used for the field configuration of the selected scope, its scheme token, saving changes
        /// and the scope list, so every read and write of field settings goes through this one
        /// service.
        /// </summary>
        private readonly IProjectFieldConfigurationService _projectFieldConfiguration;
        private readonly IMappingBuilder _query;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _securityProvider;
        private readonly ILocalizer _localizer;
        private readonly FeatureToggles _featureToggles;
        /// <summary>
        /// Turns action and controller names into the callback URLs placed in the view model.
        /// </summary>
        private Helpers.IUrlHelper _urlHelper;

        public ProjectWorkspaceAssetsService(IProjectFieldConfigurationService projectFieldConfigurationService, IMappingBuilder query, IContextManager contextManager, ISecurityProvider securityProvider, ILocalizer localizer, IUrlHelper urlHelper, FeatureToggles featureToggles)
        {
            _projectFieldConfiguration = projectFieldConfigurationService;
            _query = query;
            _contextManager = contextManager;
            _securityProvider = securityProvider;
            _localizer = localizer;
            _urlHelper = urlHelper;
            _featureToggles = featureToggles;
        }

        private IList<TreeProject> GetProjects()
        {
            // Closed and dead projects are left out, and names sort the list, which fixes the
            // order of the tree.
            var projects = _query
                            .For<TreeProject>()
                            .WhereNotClosed()
                            .WhereNotDead()
                            .OrderBy("Name")
                            .Retrieve();

            // The result may be null or empty; BuildProjectWorkspaceViewModel checks both before
            // using it.
            return projects;
        }

        /// <summary>
        /// Turns the tree into anonymous objects for JSON, recursing through Children; every Oid
        /// looked up in hasRights must have an entry there or the indexer throws.
        /// </summary>
        private object CreateProjectObjects(IList<Project> projects, Dictionary<Oid, bool> hasRights)
        {
            // IsDeletable compares with Oid.Null first, so && stops before the hasRights lookup
            // for a null oid. Otherwise a node needs ManageConfig and an ancestor to be deletable,
            // and its own scheme plus ManageConfig to be branchable. A null Programs becomes an
            // empty sequence, while a null Oid or Schedule becomes a null string through ?.
            return projects.Select(proj => new {
                Oid = proj.Oid?.ToString(),
                Name = proj.Name,
                Children = CreateProjectObjects(proj.Children, hasRights),
                Expanded = proj.Expanded,
                IsClosed = proj.IsClosed,
                Programs = (proj.Programs != null) ? proj.Programs.Select(prog => prog.Token) : Enumerable.Empty<string>(),
                Schedule = proj.Schedule?.ToString(),
                OwnsScheme = proj.OwnsScheme,
                IsDeletable = proj.Oid != Oid.Null && hasRights[proj.Oid] && proj.HasAncestor,
                IsBranchable = proj.OwnsScheme && hasRights[proj.Oid] }
            );
        }

        /// <summary>
        /// Rights are keyed by the flat list's oids, while the objects are built from the roots
        /// Treeify returns and their Children.
        /// </summary>
        private object GetProjectTreeData(IList<TreeProject> projects, string selectedProjectToken)
        {
            //Check if user has rights to access All Projects
            var isAllProjectsValid = _contextManager.IsAllProjectsValid;
            // Treeify receives the flat name-sorted list, the All Projects right and the selected
            // token, and returns the root nodes whose Children carry the rest of the tree.
            var rootItems = TreeProject.Treeify(projects, isAllProjectsValid, selectedProjectToken);
            // Rights are fetched in one call for all projects instead of one call per node.
            var projectRights = _securityProvider.HasRight("ManageConfig", projects.Select(p => p.Oid));
            return CreateProjectObjects(rootItems, projectRights);
        }

        /// <summary>
        /// With ProjectWorkspaces visible the user's primary scope is preferred, otherwise the root
        /// scope; a closed or absent match falls back to the first open project.
        /// </summary>
        private string GetInitialSelectedScope(IList<TreeProject> projects)
        {
            // The ProjectWorkspaces feature decides which context token is tried first; both come
            // from the context manager, not from the project list.
            var scopeOidToken = VisibilityExtensions.IsFeatureVisible("ProjectWorkspaces") ?
                            _contextManager.PrimaryScopeContextToken :
                            _contextManager.RootScopeToken;
            var selectedScope = projects.FirstOrDefault(s => s.Oid.Token == scopeOidToken && !s.IsClosed);
            if (selectedScope == null)
            {
                // Because GetProjects sorts by name, the fallback is the open project whose name
                // sorts first. For example, if the preferred scope matches only a closed project,
                // the first open project in name order is selected instead.
                selectedScope = projects.FirstOrDefault(s => !s.IsClosed);
                // Throws if every project is closed, since FirstOrDefault then returns null.
                scopeOidToken = selectedScope.Oid.Token;
            }
            // When the preferred token matched an open project it is returned unchanged; the
            // fallback always sets a token, so the empty string applies only when that token is
            // itself null.
            return scopeOidToken ?? String.Empty;
        }

        private IDictionary<string, string> GetLocalizations()
        {
            // Every text the page needs is resolved in one ResolveAll call, so a new client text
            // needs its key added to this array.
            string[] localizationKeys = new[]
            {
                "Message'No'Accessible'Projects",
                "Message'Workspaces'Disabled",
                "Message'System'Configuration",
                "ProjectNavigator'TreePanel'Title",
                "Text'AllProjectsSelection",
                "Heading'Workspace'Configuration",
                "Heading'Workspace'History",
                "IsRequiredAtCloseHelpText",
                "Heading'Fields'Type",
                "Heading'Fields'Display",
                "Heading'Fields'ListFields",
                "Heading'Fields'ListFields'HelperText",
                "Heading'Fields'ImportantFields",
                "Message'Fields'UnsavedChanges'Alert'Title",
                "Message'Fields'UnsavedChanges'Alert'Content",
                "Button'Leave",
                "Button'Delete",
                "Title'Create'Project'Workspace",
                "Title'Delete'Project'Workspace",
                "Message'Confirm'Workspace'Delete",
                "Message'Default'Parent'Project'Workspace",
                "Button'Workspace'Choose'Confirm",
                "Button'Workspace'Create'Confirm",
                "Button'Workspace'Cancel'Confirm",
                "Message'Select'Project'Workspace",
                "Checkbox'SelectAll",
                "Message'Multiple'Workspaces'Selected",
                "Heading'Fields'Display'Message",
                "Tooltip'Display'Required'Message",
                "Message'ViewDifference",
                "Title'Workspace'OldUI",
                "ProjectNavigator'TreePanel'Search",
                "ProjectNavigator'TreePanel'Checkbox'Label"
            };

            return _localizer.ResolveAll(localizationKeys);
        }

        public ProjectFieldConfigurationViewModel GetProjectFieldConfiguration(string scopeToken)
        {
            // A new view model is built on each call from the service, the scope token and the
            // localizer, with nothing cached between calls.
            return new ProjectFieldConfigurationViewModel(_projectFieldConfiguration, scopeToken, _localizer);
        }

        public ProjectWorkspaceViewModel BuildProjectWorkspaceViewModel(string selectedProjectToken = null)
        {
            var projects = GetProjects();
            // With no projects only the toggle and texts are sent, so the client can show its
            // no-accessible-projects message instead of a tree.
            if (projects == null || projects.Count == 0)
            {
                // TreeData, SelectedScope, Scheme, field configurations and Urls stay at their
                // defaults in this case.
                return new ProjectWorkspaceViewModel
                {
                    IsLegacyProjectWorkspaceEnabled = _featureToggles.IsLegacyProjectWorkspaceEnabled
                    ,
                    LocalizedValues = GetLocalizations()
                };
            }

            // A blank token means the caller chose nothing, so the initial scope is worked out
            // here.
            if (selectedProjectToken.IsBlank())
            {
                selectedProjectToken = GetInitialSelectedScope(projects);
            }

            // This runs after the initial scope is chosen because Treeify is given the selected
            // token.
            var projectTreeData = GetProjectTreeData(projects, selectedProjectToken);

            // Scheme is the token of the selected scope's scheme. The Urls map the names the
            // client uses to ProjectWorkspaceAssets actions and to two permalink pages, the system
            // configuration page and the older project fields page.
            ProjectWorkspaceViewModel viewModel = new ProjectWorkspaceViewModel
            {
                IsLegacyProjectWorkspaceEnabled = _featureToggles.IsLegacyProjectWorkspaceEnabled,
                TreeData = projectTreeData,
                ProjectFieldConfigurations = GetProjectFieldConfiguration(selectedProjectToken),
                SelectedScope = selectedProjectToken,
                Scheme = _projectFieldConfiguration.GetScope(selectedProjectToken).Scheme.Token,
                LocalizedValues = GetLocalizations(),
                Urls = new Dictionary<string, string>
                {
                    { "configureSystemPageUrl", PermaLinkHelper.GetURL("ConfigureSystemPage") },
                    { "updateWorkspaceUrl", _urlHelper.Action("SaveProjectConfiguration", "ProjectWorkspaceAssets") },
                    { "projectFieldConfigurationUrl", _urlHelper.Action("GetProjectFiledConfiguration", "ProjectWorkspaceAssets") },
                    { "branchSchemeUrl", _urlHelper.Action("BranchScheme", "ProjectWorkspaceAssets") },
                    { "clearSchemeUrl", _urlHelper.Action("ClearScheme", "ProjectWorkspaceAssets") },
                    { "workspacesUrl", _urlHelper.Action("GetProjectWorkspaceScopes", "ProjectWorkspaceAssets") },
                    { "oldProjectWorkspaceUIUrl", PermaLinkHelper.GetURL("ConfigureProjectFieldsPage") }
                }
            };

            return viewModel;
        }

        public void SaveProjectConfiguration(List<FieldConfigurationPayloadModel> configChanges)
        {
            // The whole list of changes is passed in one call, not one call per field.
            _projectFieldConfiguration.UpdateMultipleFieldConfiguration(configChanges);
        }

        public IEnumerable<ScopeForSelectList> GetProjectWorkspaceScopes()
        {
            // The scopes come straight from the field configuration service, without the closed or
            // dead filter used for the tree.
            return _projectFieldConfiguration.GetProjectWorkspaceScopes();
        }
    }
}
