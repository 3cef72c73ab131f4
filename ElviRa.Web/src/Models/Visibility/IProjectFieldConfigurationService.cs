/*
 * Per-project field configuration: reads the settings for a scope token, lists scopes for
 * selection, picks an initial scope, and changes visibility, importance, list value visibility and
 * close requirements per scope.
 */
namespace ElviRa.Web.Models.Visibility {
    using System.Collections.Generic;

    public interface IProjectFieldConfigurationService {
        FieldConfiguration GetConfiguration(string scopeOidToken);

        IEnumerable<ScopeForSelectList> GetAllProjectSelectionScopes();
        
        IEnumerable<ScopeForSelectList> GetProjectWorkspaceScopes();
        
        void SetVisibility(string scopeOidToken, string attributeToken, bool visible);
        
        void SetImportantness(string scopeOidToken, string attribute, bool isImportant);
        
        /// <summary>
        /// Takes no attribute, so it sets a single flag for the whole scope.
        /// </summary>
        void SetIsRequiredAtClose(string scopeOidToken, bool isRequiredAtClose);
        
        void SetListVisibility(string scopeOidToken, string listValueOidToken, bool visible);

        string GetInitialSelectedScope(IEnumerable<ScopeForSelectList> validScopes);

        ScopeForFieldConfiguration GetScope(string scopeOidToken);

        ScopeForFieldConfiguration GetInitiallySelectedProject(string scopeOidToken);

        /// <summary>
        /// Accepts a batch of payloads in one call.
        /// </summary>
        void UpdateMultipleFieldConfiguration(List<FieldConfigurationPayloadModel> fieldConfigs);
    }
}
