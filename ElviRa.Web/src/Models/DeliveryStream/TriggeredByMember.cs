/*
 * Maps a Member's oid, username and display name as a plain class, without the DTO base.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    [AssetType("Member")]
    public class TriggeredByMember
    {
        [Oid]
        public string ID { get; set; }

        [AttributeDefinition("Username")]
        public string Username { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
