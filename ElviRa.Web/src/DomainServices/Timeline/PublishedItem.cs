/*
 * Maps the Publication asset's Name, ChangeDateUTC and Payload attributes onto a DTO, reading the
 * payload as a string.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.Timeline
{
    [AssetType("Publication")]
    public class PublishedItem : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }
        
        [AttributeDefinition("ChangeDateUTC")]
        public DateTime ChangeDateUTC { get; set; }

        [AttributeDefinition("Payload")]
        public string Payload { get; set; }
    }
}
