/*
 * Maps Scope assets to project rows, with class-name strings built from oid tokens. Treeify in
 * TreeProject turns a flat query result into a tree and expands the path to a chosen project.
 * ChildProject takes HasChildren from a counted attribute instead, and ProjectFindResult carries
 * search hits with their ancestor names and closed flags.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models {
    [AssetType("Scope")]
    public class Project {
        public readonly IList<Project> Children = new List<Project>();

        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Schedule")]
        public Oid Schedule { get; set; }

        [AttributeDefinition("ScopeLabels")]
        public IEnumerable<Oid> Programs { get; set; }

        [AttributeDefinition("Inactive")]
        public bool IsClosed { get; set; }

        [AttributeDefinition("OwnsScheme")]
        public bool OwnsScheme { get; set; }

        [AttributeDefinition("ParentAndUp.@Count")]
        public int AncestorCount { get; set; }

        public virtual bool HasChildren => false;

        //replacements for ajax calls/REST API
        public string ScopeClass => Oid != null ? Oid.Token.Replace(':', '-') : string.Empty;

        /// <summary>
        /// A null Schedule is treated like Oid.Null and gives an empty string; otherwise colons
        /// become dashes, e.g. a:1 gives a-1.
        /// </summary>
        public string ScheduleClass =>
            !(Schedule ?? Oid.Null).IsNull ? Schedule.Token.Replace(':', '-') : string.Empty;

        /// <summary>
        /// Turns each program token's colons into dashes and joins the results with spaces, e.g.
        /// a:1 and b:2 give a-1 b-2.
        /// </summary>
        public string ProgramClasses => Programs != null
            ? Programs.Select(oid => oid.Token.Replace(':', '-')).Join(" ")
            : string.Empty;

        public bool Expanded { get; set; }

        public bool HasAncestor => AncestorCount > 0;
    }

    public class TreeProject : Project {
        public static TreeProject AllProjects() {
            return new TreeProject { Oid = Oid.Null, Expanded = true };
        }

        public override bool HasChildren => Children.Any();

        [AttributeDefinition("Parent")]
        public string Parent { get; set; }

        /// <summary>
        /// Transforms the flat, shallow project list from the graph query into a tree structure by using
        /// the parent property → child relation. Returns only all project root nodes when all-project root
        /// node functionality is disabled.
        /// </summary>
        public static IList<Project> Treeify(IList<TreeProject> projects, bool hasAllProjects, string selectedProjectOidToken = null) {
            var roots = new List<Project>();

            // Projects whose parent isn't in the list are added here: to the roots, or to the
            // all-projects node's children when that node is on.
            IList<Project> parent = roots;

            if(hasAllProjects) {
                var allProjects = AllProjects();
                roots.Add(allProjects);
                parent = allProjects.Children;
            }

            // Keyed by oid token; ToDictionary throws on duplicate tokens.
            var indexedProjects = projects.ToDictionary(project => project.Oid.Token);

            foreach(var project in projects) {
                // Parent must not be null, because TryGetValue throws on a null key. A parent
                // missing from the list makes the item top-level, and the input order doesn't
                // matter.
                if(indexedProjects.TryGetValue(project.Parent, out TreeProject realParent))
                    realParent.Children.Add(project);
                else
                    parent.Add(project);
            }

            TreeProject item = null;
            // Walks up from the selected project and expands each ancestor found, e.g. C with
            // parent B and grandparent A expands C, B and A. It stops at the first parent missing
            // from the list.
            if(!selectedProjectOidToken.IsBlank() && indexedProjects.TryGetValue(selectedProjectOidToken, out item)) {
                do {
                    item.Expanded = true;
                } while(indexedProjects.TryGetValue(item.Parent, out item));
            }
            else if(roots.Any()) {
                roots.First().Expanded = true;
            }

            return roots;
        }
    }

    public class ChildProject : Project {
        [AttributeDefinition("Children[AssetState!='Dead'].@Count")]
        public int ChildrenCount { get; set; }

        /// <summary>
        /// Uses the count of children not in the Dead state, so it works without building Children.
        /// </summary>
        public override bool HasChildren => ChildrenCount > 0;
    }

    [AssetType("Scope")]
    public class ProjectFindResult {
        [Oid]
        public string Oid { get; set; }

        [AttributeDefinition("Name")]
        public string label { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { private get; set; }

        /// <summary>
        /// Relies on AssetState ordering, so Closed and any later state count as closed.
        /// </summary>
        public bool IsClosed => AssetState >= AssetState.Closed;

        [AttributeDefinition("ParentAndUp.Name")]
        public IEnumerable<string> ProjectPathNames { private get; set; }

        public string path => ProjectPathNames.Reverse().Join(" > ");

        [AttributeDefinition("ParentMeAndUp.Name")]
        public IEnumerable<string> ProjectAndMePathNames { private get; set; }

        [AttributeDefinition("ParentMeAndUp.IsClosed")]
        public IEnumerable<string> ProjectAndMePathIsClosed { private get; set; }

        /// <summary>
        /// Pairs names with flags by position, and Zip stops at the shorter list. bool.Parse throws
        /// on anything but true or false.
        /// </summary>
        public IEnumerable<dynamic> eachAncestorIsClosed => ProjectAndMePathNames.Zip(ProjectAndMePathIsClosed, (name, isClosed) => new { name, isClosed = bool.Parse(isClosed) }).Reverse().ToList();
    }
}
