/*
 * Epic shape for release scheduling, with its name, closed and deleted flags, and its scope
 * relation. It also carries the descendants picked by a SubsAndDown filter, which excludes closed
 * items and maps them to ReleaseSchedulingWorkitem.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Epic")]
    public class ReleaseSchedulingMovingWorkitems : DTO
    {
        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public bool IsClosed { get; set; }

        [AttributeDefinition]
        public bool IsDeleted { get; set; }

        [Relation("Scope", typeof(ReleaseSchedulingScope))]
        public IEnumerable<ReleaseSchedulingScope> Scope { get; set; }

        /// <summary>
        /// Results map to ReleaseSchedulingWorkitem, whose Scope and Team attributes are marked
        /// writeable.
        /// </summary>
        [Relation("SubsAndDown[Scope.Workitems!=$;AssetState!='Closed']", typeof(ReleaseSchedulingWorkitem))]
        public IEnumerable<ReleaseSchedulingWorkitem> OrphanedSubsByScope { get; set; }
    }
}
