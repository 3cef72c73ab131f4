/*
 * Builds the project workspace view model, reads and saves field configuration per scope, and
 * lists workspace scopes for selection.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Visibility;

namespace ElviRa.Web.DomainServices {
    public interface IProjectWorkspaceAssetsService {
        /// <summary>
        /// selectedProjectToken defaults to null, so callers may leave it out.
        /// </summary>
        ProjectWorkspaceViewModel BuildProjectWorkspaceViewModel(string selectedProjectToken = null);

        ProjectFieldConfigurationViewModel GetProjectFieldConfiguration(string scopeToken);

        void SaveProjectConfiguration(List<FieldConfigurationPayloadModel> configChanges);

        IEnumerable<ScopeForSelectList> GetProjectWorkspaceScopes();
    }
}
