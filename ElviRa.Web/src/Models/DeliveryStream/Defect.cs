/*
 * Maps a Defect's estimates, build fields, resolution details and related-asset lists on top of
 * the common work-item attributes. Multi-value relations are IList<string>, while single
 * references are strings marked with the Oid attribute.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class Defect : BaseCommonAttributesDTO
    {
        [AttributeDefinition("DetailEstimate")]
        public double? DetailEstimate { get; set; }

        [AttributeDefinition("Environment")]
        public string Environment { get; set; }

        [AttributeDefinition("Estimate")]
        public double? Estimate { get; set; }

        [AttributeDefinition("FixedInBuild")]
        public string FixedInBuild { get; set; }

        [AttributeDefinition("FoundBy")]
        public string FoundBy { get; set; }

        [AttributeDefinition("FoundInBuild")]
        public string FoundInBuild { get; set; }

        [AttributeDefinition("Order")]
        public string Order { get; set; }

        [AttributeDefinition("Resolution")]
        public string Resolution { get; set; }

        [AttributeDefinition("ToDo")]
        public double? ToDo { get; set; }

        [AttributeDefinition("VersionAffected")]
        public string VersionAffected { get; set; }

        /// <summary>
        /// These relation lists stay null unless the mapper fills them; nothing in this class
        /// initializes them.
        /// </summary>
        [AttributeDefinition("AffectedPrimaryWorkitems")]
        public IList<string> AffectedPrimaryWorkitems { get; set; }

        [AttributeDefinition("ChangeSets")]
        public IList<string> ChangeSets { get; set; }

        [AttributeDefinition("CompletedInBuildRuns")]
        public IList<string> CompletedInBuildRuns { get; set; }

        [AttributeDefinition("Dependants")]
        public IList<string> Dependants { get; set; }

        [AttributeDefinition("Dependencies")]
        public IList<string> Dependencies { get; set; }

        [AttributeDefinition("FoundInBuildRuns")]
        public IList<string> FoundInBuildRuns { get; set; }

        /// <summary>
        /// From here on, the Oid attribute marks single references. String fields above such as
        /// FoundBy or FixedInBuild carry no such marker, even though they name people or builds.
        /// </summary>
        [Oid, AttributeDefinition("ResolutionReason")]
        public string ResolutionReason { get; set; }

        [Oid, AttributeDefinition("Source")]
        public string Source { get; set; }

        [Oid, AttributeDefinition("Team")]
        public string Team { get; set; }

        [Oid, AttributeDefinition("Type")]
        public string Type { get; set; }

        [Oid, AttributeDefinition("VerifiedBy")]
        public string VerifiedBy { get; set; }

        [AttributeDefinition("Versions")]
        public IList<string> Versions { get; set; }
    }
}
