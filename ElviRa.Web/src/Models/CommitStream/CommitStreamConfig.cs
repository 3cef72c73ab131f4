/*
 * A settings bag with lowercase property names. The constructor sets the URL to empty and two ids
 * to Guid.Empty, while globalDigestId and both flags keep their defaults.
 */
using System;
namespace ElviRa.Web.Models.CommitStream
{
    public class CommitStreamConfig
    {
        public CommitStreamConfig()
        {
            this.serviceUrl = string.Empty;
            this.instanceId = Guid.Empty;
            this.apiKey = Guid.Empty;
        }

        public string serviceUrl { get; set; }

        public Guid instanceId { get; set; }

        public Guid apiKey { get; set; }

        public Guid globalDigestId { get; set; }

        public bool configured { get; set; }

        public bool enabled { get; set; }
    }
}
