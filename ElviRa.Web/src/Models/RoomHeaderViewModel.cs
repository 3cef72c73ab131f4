/*
 * Declares a room header view model that has no members.
 */
namespace ElviRa.Web.Models
{
    public class RoomHeaderViewModel
    {
    }
}
