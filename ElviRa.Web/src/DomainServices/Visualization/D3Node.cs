/*
 * Holds one node of a visualization tree: its loaded children, identity, state, icon and link
 * fields, and a count of children not yet loaded. Two read-only properties decide from those
 * children fields whether the node can expand and whether it starts collapsed. D3Hub is a subclass
 * with no extra members.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices.Visualization
{
    public class D3Node
    {
        /// <summary>
        /// children and Stacks start as empty lists, so HasChildren and ShouldStartCollapsed work
        /// on a newly built node.
        /// </summary>
        public D3Node()
        {
            children = new ArrayList();
            Stacks = new List<string>();
        }

        public ArrayList children { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "id")]
        public string id { get; set; }

        public string Name { get; set; }

        public bool IsHub { get; set; }

        public bool IsClosed { get; set; }

        /// <summary>
        /// True when children are already loaded or ChildrenCount reports some. For example, an
        /// empty children list with ChildrenCount 3 still counts as having children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return children.Count > 0 || ChildrenCount > 0;
            }
        }

        /// <summary>
        /// Looks only at loaded children and ignores ChildrenCount. Three or more loaded children
        /// start collapsed.
        /// </summary>
        public bool ShouldStartCollapsed
        {
            get
            {
                return children.Count > 2;
            }
        }

        public string AssetType { get; set; }

        public AssetState AssetState { get; set; }

        public string OidToken { get; set; }

        public string Type { get; set; }

        public string ScopeOidToken { get; set; }

        public string IconHref { get; set; }

        public string IconMarkup { get; set; }

        public bool IsSvg { get; set; }

        public string IconColorClass { get; set; }

        public string IconCssClass { get; set; }

        public string HoverHref { get; set; }

        public string WaitImageHref { get; set; }

        public string BlockingIssueAssignmentHref { get; set; }

        public string LoadChildrenUrl { get; set; }

        public int ChildrenCount { get; set; }

        public string Number { get; set; }

        /// <summary>
        /// The list itself cannot be replaced from outside, so callers add to the instance created
        /// in the constructor.
        /// </summary>
        public IList<string> Stacks { get; private set; }

        public object Configuration { get; set; }
    }

    /// <summary>
    /// Adds no members, so a hub carries the same data as any other node and differs only by its
    /// runtime type.
    /// </summary>
    public class D3Hub : D3Node
    {
    }
}
