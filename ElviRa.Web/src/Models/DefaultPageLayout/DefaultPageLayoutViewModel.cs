/*
 * Gathers what the default page layout needs into one object: the chrome, room summary, project
 * bar, printing and notification models, plus flags that switch parts of the layout on or off.
 */
using ElviRa.Web.Models.Room;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.DefaultPageLayout
{
    public class DefaultPageLayoutViewModel
    {
        public AppChromeViewModel AppChromeViewModel { get; set; }
        public RoomSummaryViewModel RoomSummaryViewModel { get; set; }
        /// <summary>
        /// Set separately from RoomSummaryViewModel, and nothing here keeps the two consistent.
        /// </summary>
        public bool InRoom { get; set; }
        public bool IsSidebarAvailable { get; set; }
        public bool IsProjectBarAvailable { get; set; }
        public PrintingModel PrintingModel { get; set; }
        public ProjectBarViewModel ProjectBarViewModel { get; set; }
        public bool SuperSearchEnabled { get; set; }
        public bool ShowSubmenu { get; set; }
        public NotificationsIconViewModel Notifications { get; set; }
        public string Concept { get; set; }
    }
}
