/*
 * Describes one bucket for display: token and title, hover link, whether it has work items and
 * whether they are unestimated, begin and end dates as DB.DateTime, and closed and current flags.
 */
using System;
using static ElviRa.Services;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models
{
    public class BucketViewModel
    {
        public string OidToken { get; set; }
        public string Title { get; set; }
        public string HoverLink { get; set; }
        public bool HasWorkitems { get; set; }
        public bool WorkitemsAreUnestimated { get; set; }
        public DB.DateTime BeginDate { get; set; }
        public DB.DateTime EndDate { get; set; }
        public bool IsClosed { get; set; }
        public bool IsCurrent { get; set; }
    }
}
