/*
 * Builds a graph of nodes from a flat list of elements and walks it up or down. Caller-supplied
 * functions give each element's id and child ids. Build links children and parents both ways and
 * reuses the node already in Nodes for any child id it meets, so shared children and cycles don't
 * add a second node. TreeNode's walks carry a set of ids visited along each path, which stops the
 * recursion at cycles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices.ProjectDependencies
{
    public class Tree<TElem, TId>
    {
        public Tree()
        {
            // ChildrenFunc defaults to no children; IdFunc has no default and must be set before
            // Build.
            ChildrenFunc = x => new List<TId>();
            Nodes = new List<TreeNode<TElem, TId>>();
        }

        public List<TreeNode<TElem, TId>> Nodes { get; set; }
        public Func<TElem, TId> IdFunc { get; set; }
        public Func<TElem, List<TId>> ChildrenFunc { get; set; }
        public Func<TElem, List<TId>> ParentFunc { get; set; }

        public void Build(List<TElem> elements)
        {
            if (elements.IsEmpty())
                return;

            // Example: for elements C, B, A, where A lists B and B lists C, C gets a node first. B
            // is then the first element without a node, and BuildChildren reuses C, adding B to
            // C.Parents. A reuses B the same way.
            var current = elements.First();
            do
            {
                var currentNode = new TreeNode<TElem, TId> { Id = IdFunc(current), Element = current };
                // The node joins Nodes before its children are built, so a descendant that lists
                // this id finds it and reuses it instead of recursing forever.
                Nodes.Add(currentNode);
                currentNode.Children = BuildChildren(elements, ChildrenFunc(current));
                currentNode.Children.ForEach(c => c.Parents.Add(currentNode));

                // The next start is the first element whose id has no node yet, so elements
                // already reached as descendants are not started again.
                current = elements.FirstOrDefault(x => !Nodes.Any(n => n.Id.Equals(IdFunc(x))));
            }
            while (current != null);
        }

        private HashSet<TreeNode<TElem, TId>> BuildChildren(List<TElem> elements, List<TId> ids)
        {
            if (ids == null || ids.IsEmpty())
                return new HashSet<TreeNode<TElem, TId>>();

            var children = new HashSet<TreeNode<TElem, TId>>();
            foreach (var id in ids)
            {
                // An id already in Nodes is linked and not rebuilt, so a child shared by two
                // parents is one node with two Parents. Ids that match no element are skipped.
                var child = Nodes.FirstOrDefault(x => x.Id.Equals(id));
                if (child != null)
                {
                    children.Add(child);
                    continue;
                }

                var childElem = elements.FirstOrDefault(x => IdFunc(x).Equals(id));
                if (childElem == null)
                    continue;

                child = new TreeNode<TElem, TId> {Id = id, Element = childElem};
                Nodes.Add(child);
                child.Children = BuildChildren(elements, ChildrenFunc(child.Element));
                child.Children.ForEach(x => x.Parents.Add(child));
                children.Add(child);
            }
            return children;
        }
    }

    [DebuggerDisplay("Id = {Id}")]
    public class TreeNode<TElem, TId>
    {
        public TreeNode()
        {
            Parents = new HashSet<TreeNode<TElem, TId>>();
            Children = new HashSet<TreeNode<TElem, TId>>();
        }

        public TId Id { get; set; }
        public TElem Element { get; set; }
        public HashSet<TreeNode<TElem, TId>> Parents { get; set; }
        public HashSet<TreeNode<TElem, TId>> Children { get; set; }

        public IEnumerable<TreeNode<TElem, TId>> ParentsAndUp()
        {
            return TheseAndUp(Parents, new HashSet<TId> {Id});
        }

        public IEnumerable<TreeNode<TElem, TId>> MeAndUp()
        {
            yield return this;
            foreach (var p in TheseAndUp(Parents, new HashSet<TId> { Id }))
                yield return p;
        }

        public IEnumerable<TreeNode<TElem, TId>> MeAndDown()
        {
            yield return this;
            foreach (var c in TheseAndDown(Children, new HashSet<TId> { Id }))
                yield return c;
        }

        /// <summary>
        /// If this node matches, only it is returned. Otherwise each parent path is searched and
        /// stops at its first match: if this node fails and parent P matches, the result is [P] and
        /// nothing above P is examined. A path that reaches a root without a match adds nothing.
        /// </summary>
        public IEnumerable<TreeNode<TElem, TId>> Closest(Func<TreeNode<TElem, TId>, bool> predicate)
        {
            return Closest(predicate, new HashSet<TId> { Id });
        }

        private IEnumerable<TreeNode<TElem, TId>> Closest(Func<TreeNode<TElem, TId>, bool> predicate, HashSet<TId> visited)
        {
            return 
                !predicate(this)
                    ? Parents.Where(x => !visited.Contains(x.Id)).SelectMany(x => x.Closest(predicate, new HashSet<TId>(visited) { Id }))
                    : new List<TreeNode<TElem, TId>> { this };
        }

        private IEnumerable<TreeNode<TElem, TId>> TheseAndDown(HashSet<TreeNode<TElem, TId>> these, HashSet<TId> visited)
        {
            return TheseAndNext(these, x => x.Children, visited);
        }

        private IEnumerable<TreeNode<TElem, TId>> TheseAndUp(HashSet<TreeNode<TElem, TId>> these, HashSet<TId> visited)
        {
            return TheseAndNext(these, x => x.Parents, visited);
        }

        /// <summary>
        /// Yields the whole current set first, then recurses into next(x) for each member not in
        /// visited, copying the set for each branch. For A and B listed as each other's children,
        /// MeAndDown on A yields A, B, then A again and stops there, because A is already visited.
        /// </summary>
        private IEnumerable<TreeNode<TElem, TId>> TheseAndNext(HashSet<TreeNode<TElem, TId>> these, Func<TreeNode<TElem, TId>, HashSet<TreeNode<TElem, TId>>> next, HashSet<TId> visited)
        {
            foreach(var n in these)
                yield return n;

            var notVisited = these.Where(x => !visited.Contains(x.Id));

            foreach (var x in notVisited.SelectMany(x => x.TheseAndNext(next(x), next, new HashSet<TId>(visited) {x.Id})))
                yield return x;
        }
    }
}
