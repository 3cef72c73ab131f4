/*
 * Maps a test set's detail estimate, estimate and to-do figures, all nullable, plus its completed
 * build runs, on top of the common work-item attributes.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class TestSet : BaseCommonAttributesDTO
    {
        [AttributeDefinition("DetailEstimate")]
        public double? DetailEstimate { get; set; }

        [AttributeDefinition("Estimate")]
        public double? Estimate { get; set; }

        [AttributeDefinition("ToDo")]
        public double? ToDo { get; set; }

        [AttributeDefinition("CompletedInBuildRuns")]
        public IList<string> CompletedInBuildRuns { get; set; }
    }
}
