/*
 * Maps a TeamRoom asset and reuses all of RoomDTO's mapping.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Models {
    [TrackDirtyOnClient]
    [AssetType("TeamRoom")]
    public class TeamRoomDTO : RoomDTO {
    }
}
