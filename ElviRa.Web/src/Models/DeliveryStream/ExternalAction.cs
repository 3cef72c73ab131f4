/*
 * Maps an external action definition: its name, description and raw payload text, with ID and
 * TriggerType as Oid-marked references.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalAction : DTO
    {
        /// <summary>
        /// Carries the Oid marker without an attribute path.
        /// </summary>
        [Oid]
        public string ID { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        [AttributeDefinition("Payload")]
        public string Payload { get; set; }

        [Oid , AttributeDefinition("TriggerType")]
        public string TriggerType { get; set; }

    }
}
