/*
 * Display data for a room owner, with closed and deleted flags.
 */
namespace ElviRa.Web.Models.Room
{
    public class RoomOwnerViewModel
    {
        public string OidToken { get; set; }
        public string Nickname { get; set; }
        public string AvatarImageOidToken { get; set; }
        public bool IsClosed { get; set; }
        public bool IsDeleted { get; set; }
    }
}
