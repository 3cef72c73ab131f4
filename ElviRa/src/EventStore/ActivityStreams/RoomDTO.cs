/*
 * Maps Room asset attributes onto properties, so GetRelatedRooms can retrieve rooms and test their
 * FilterByTeam and Team values.
 */
using ElviRa.Retrieval;

namespace ElviRa.EventStore.ActivityStreams
{
    [AssetType("Room")]
    public class RoomDTO
    {
        [AttributeDefinitionAttribute]
        public string ID { get; set; }

        [AttributeDefinitionAttribute("Schedule")]
        public string Schedule { get; set; }

        [AttributeDefinitionAttribute("Team")]
        public Oid Team { get; set; }

        [AttributeDefinitionAttribute("FilterByTeam")]
        public bool FilterByTeam { get; set; }
    }
}
