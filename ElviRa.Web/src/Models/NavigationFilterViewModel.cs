/*
 * Filter state for navigation: a project record read from the "Scope" asset, along with program,
 * schedule, flags, creation time, path and an untyped ancestor-closure value.
 */
using ElviRa.Retrieval;
using System;

namespace ElviRa.Web.Models
{
    public class NavigationFilterViewModel
    {      
        [AssetType("Scope")]
        public class ProjectDto
        {
            [Oid]
            public Oid Oid { get; set; }

            [AttributeDefinition("Name")]
            public string Name { get; set; }

            /// <summary>
            /// IsClosed is bound to the asset's "Inactive" attribute, not to an attribute named
            /// IsClosed.
            /// </summary>
            [AttributeDefinition("Inactive")]
            public bool IsClosed { get; set; }
        }

        public ProjectDto Project { get; set; }

        public Program Program { get; set; }

        public Schedule Schedule { get; set; }

        public bool SingleLevelProject { get; set; }

        public bool ClosedProjects { get; set; }

        public DateTime Created { get; set; }

        public string Path { get; set; }

        public object EachAncestorIsClosed { get; set; }
    }
}
