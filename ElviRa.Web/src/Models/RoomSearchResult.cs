/*
 * Maps a Room found by a search to its name, description, UTC change time and mascot oid.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Room")]
    public class RoomSearchResult : DTO
    {
        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public string Description { get; set; }

        [AttributeDefinition]
        public DateTime ChangeDateUTC { get; set; }

        [AttributeDefinition("Mascot")]
        public string MascotOid { get; set; }
    }
}
