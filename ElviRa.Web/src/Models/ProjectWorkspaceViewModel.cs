/*
 * Feeds the project workspace view with its scope, scheme, tree data, URL and localization maps
 * and field configurations. The feature check is read from visibility settings on every access.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    public class ProjectWorkspaceViewModel
    {
        public string SelectedScope { get; set; }
        public string Scheme { get; set; }
        public dynamic TreeData { get; set; }
        public bool IsFeatureEnabled => VisibilityExtensions.IsFeatureVisible("ProjectWorkspaces");

        public bool HasAnyProjects
        {
            get
            {
                // True only when TreeData is non-null and holds at least one item. A non-null
                // TreeData must be castable to IEnumerable<object>, such as a list of
                // reference-type items, or the cast throws at runtime.
                var hasAnyProjects = TreeData != null;

                bool hasChildren = hasAnyProjects && ((IEnumerable<object>)TreeData).Any();
                return hasAnyProjects && hasChildren;
            }
        }

        public IDictionary<string, string> Urls { get; set; }
        public IDictionary<string, string> LocalizedValues { get; set; }
        public ProjectFieldConfigurationViewModel ProjectFieldConfigurations { get; set; }
        public bool IsLegacyProjectWorkspaceEnabled { get; set; }
    }
}
