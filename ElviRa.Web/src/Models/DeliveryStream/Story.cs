/*
 * Maps a Story's benefits, estimates, value, requester and category, plus its change sets and
 * build runs, on top of the common work-item attributes.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class Story : BaseCommonAttributesDTO
    {
        [AttributeDefinition("Benefits")]
        public string Benefits { get; set; }

        /// <summary>
        /// The four estimate fields and Value are nullable, so an unset figure is not read as zero.
        /// </summary>
        [AttributeDefinition("DetailEstimate")]
        public double? DetailEstimate { get; set; }

        [AttributeDefinition("Estimate")]
        public double? Estimate { get; set; }

        [AttributeDefinition("OriginalEstimate")]
        public double? OriginalEstimate { get; set; }

        [AttributeDefinition("ToDo")]
        public double? ToDo { get; set; }

        [AttributeDefinition("Value")]
        public double? Value { get; set; }

        /// <summary>
        /// Build is read from the LastVersion attribute, so the property name differs from the
        /// path.
        /// </summary>
        [AttributeDefinition("LastVersion")]
        public string Build { get; set; }

        [AttributeDefinition("RequestedBy")]
        public string RequestedBy { get; set; }

        [Oid, AttributeDefinition("Category")]
        public string Category { get; set; }

        [AttributeDefinition("ChangeSets")]
        public IList<string> ChangeSets { get; set; }

        [AttributeDefinition("CompletedInBuildRuns")]
        public IList<string> CompletedInBuildRuns { get; set; }
    }
}
