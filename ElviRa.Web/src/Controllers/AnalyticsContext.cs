/*
 * Request-bound room, project, schedule, program and admin values that become analytics dashboard
 * query parameters.
 */
namespace ElviRa.Web.Controllers
{
    public class AnalyticsContext
    {
        public string id { get; set; }
        public string project { get; set; }
        public string schedule { get; set; }
        public string program { get; set; }
        public int admin { get; set; }
    }
}
