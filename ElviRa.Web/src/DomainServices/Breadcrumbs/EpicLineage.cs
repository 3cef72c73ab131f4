/*
 * Builds the ordered breadcrumb trail for an epic from its loaded ancestors and inserts the
 * restricted placeholder wherever the chain is broken. The list is computed once in the
 * constructor and afterwards only enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;

namespace ElviRa.Web.DomainServices.Breadcrumbs
{
    public class EpicLineage : IEnumerable<AncestryLink>
    {
        private readonly IEnumerable<AncestryLink> _ancestors;

        public EpicLineage(IList<AncestryLink> ancestors, AncestryLink restrictedAncestryLink) {
            var lineage = new List<AncestryLink>();

            // A first entry with a nonzero AncestorCount has ancestors above it that were not
            // loaded, so a placeholder goes first. First throws on an empty list.
            if (!IsRealRoot(ancestors)) {
                CreateArtificialRoot(restrictedAncestryLink, lineage);
            }

            ancestors.ForEach(ancestor => {
                lineage.Add(ancestor);

                var currentIndex = ancestors.IndexOf(ancestor);
                var nextIndex = currentIndex + 1;
                if (nextIndex >= ancestors.Count) return;

                var descendent = ancestors[nextIndex];
                // Example: A (Id a), B (ParentId a), C (ParentId q) gives A, B, placeholder, C.
                // The same placeholder instance can appear several times.
                if (!IsParent(ancestor, descendent))
                    lineage.Add(restrictedAncestryLink);
            });

            _ancestors = lineage;
        }

        private static bool IsRealRoot(IList<AncestryLink> ancestors) {
            var first = ancestors.First();
            return first.AncestorCount == 0;
        }

        private static void CreateArtificialRoot(AncestryLink restrictedAncestryLink, List<AncestryLink> lineage) {
            lineage.Add(restrictedAncestryLink);
        }

        private static bool IsParent(AncestryLink ancestor, AncestryLink descendent) {
            return ancestor.Id == descendent.ParentId;
        }

        public IEnumerator<AncestryLink> GetEnumerator() {
            return _ancestors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return _ancestors.GetEnumerator();
        }
    }
}
