/*
 * Loads the room information for one room Oid.
 */
namespace ElviRa.Web.Models.TeamRoom {
    public interface IRoomInfoService {
        IRoomInfo Load(Oid oid);
    }
}
