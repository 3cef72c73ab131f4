/*
 * Display data for one invocation: names and date, the sent and received bodies already decoded to
 * text, and a CSS class for the status.
 */
using System;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationViewModel
    {
        public string CausedByName { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreateDate { get; set; }
        public string Sent { get; set; }
        public string Received { get; set; }
        public string StatusCssClass { get; set; }
    }
}
