/*
 * Base asset shape for external actions. ID has only the Oid marker and no attribute name. Name,
 * Description, Reference and Parent each bind to a named attribute, and Parent is also Oid-marked.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class BaseExternalActionAssetDTO
    {
        [Oid]
        public string ID { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        [AttributeDefinition("Reference")]
        public string Reference { get; set; }

        [Oid]
        [AttributeDefinition("Parent")]
        public string Parent { get; set; }
    }
}
