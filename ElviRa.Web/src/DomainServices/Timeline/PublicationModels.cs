using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.Timeline
{
    /// <summary>
    /// Maps a persisted Publication asset to three writeable attributes. The Payload attribute is
    /// held as the string PayloadGuid. PublicationId pairs a Guid with an Oid.
    /// </summary>
    [AssetType("Publication")]
    public class Publication : DTO
    {
        [AttributeDefinition("Name", IsWriteable = true)]
        public string Name { get; set; }

        [AttributeDefinition("Payload", IsWriteable = true)]
        public string PayloadGuid { get; set; }

        [AttributeDefinition("Asset", IsWriteable = true)]
        public string Asset { get; set; }
    }

    public class PublicationId
    {
        public Guid Guid { get; set; }
        public Oid Oid { get; set; }
    }
}
