/*
 * Maps one recorded invocation of an external action: who caused it, who created it and when, the
 * sent and received bodies as blobs, and the status code.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocation : DTO
    {
        [AttributeDefinition("CausedBy.Name")]
        public string CausedByName { get; set; }

        [AttributeDefinition("CreatedBy.Name")]
        public string CreatedBy { get; set; }

        [AttributeDefinition]
        public System.DateTime CreateDate { get; set; }

        [AttributeDefinition]
        public ElviRa.Data.Blob Sent { get; set; }

        [AttributeDefinition]
        public ElviRa.Data.Blob Received { get; set; }

        /// <summary>
        /// Kept as text; the view model builder parses it to an int.
        /// </summary>
        [AttributeDefinition]
        public string StatusCode { get; set; }
    }
}
