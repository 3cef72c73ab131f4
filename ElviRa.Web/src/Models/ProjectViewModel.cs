/*
 * Holds a project's name, oid token and indent, and a selector listing such project choices.
 */
namespace ElviRa.Web.Models {
    public class ProjectViewModel {
        public string Name { get; set; }
        public string OidToken { get; set; }
        public int Indent { get; set; }
    }

    public class ProjectSelectorViewModel {
        public System.Collections.Generic.IEnumerable<ProjectViewModel> ProjectChoices { get; set; }
    }
}
