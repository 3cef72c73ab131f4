/*
 * Settings supplied by the client for installing or updating a panel, passed field by field to the
 * planning room service.
 */
namespace ElviRa.Web.Models.Api {
    public class PanelConfigUpdateModel {
        public string Title { get; set; }
        public string Url { get; set; }
        public string EpicType { get; set; }
        public bool UseRoomDefaults { get; set; }
        public Perspective Perspective { get; set; }
        public bool IsSingleLevel { get; set; }
    }
}
