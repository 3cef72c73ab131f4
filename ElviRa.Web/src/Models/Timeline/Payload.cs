/*
 * A typed data payload identified by a GUID.
 */
using System;

namespace ElviRa.Web.Models.Timeline
{
    public class Payload
    {
        public Guid ID { get; set; }
        public string Type { get; set; }
        public string DataPayload { get; set; }
    }
}
