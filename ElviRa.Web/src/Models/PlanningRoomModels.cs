/*
 * Maps epic categories with a name and rank order, and declares the planning-room DTO with
 * client-side dirty tracking.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("EpicCategory")]
    public class EpicCategory : DTO {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Order")]
        public Rank Order { get; set; }
    }

    [AssetType("PlanningRoom")]
    [TrackDirtyOnClient]
    public class PlanningRoomDTO : RoomDTO {}
}
