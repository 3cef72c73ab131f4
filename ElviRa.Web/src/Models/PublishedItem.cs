using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Publication")]
    public class PublishedItem : DTO {
        /// <summary>
        /// Revision starts as an empty list so callers can add revisions without a null check.
        /// </summary>
        public PublishedItem() {
            Revision = new List<PublishedItem>();
        }

        [JsonIgnore]
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Payload")]
        public Guid Payload { get; set; }

        public string Link { get; set; }

        [AttributeDefinition("ChangeDateUTC")]
        public DateTime ChangeDateUTC { get; set; }

        //Link to the Publication's Asset, it is passed down to the View
        //so the 'View Details' action paramater can be passed down to the Db
        public string AssetOidToken {
            // Throws if Asset was not loaded, because Token is read without a null check.
            get {
                return Asset.Token;
            }
        }

        /// <summary>
        /// Kept out of JSON; the client sees only AssetOidToken.
        /// </summary>
        [JsonIgnore]
        [AttributeDefinition("Asset")]
        public Oid Asset { get; set; }

        public PublisherDTO Publisher { get; set; }

        /// <summary>
        /// Raw ChangedBy value; Publisher carries the member details that are sent to the client.
        /// </summary>
        [JsonIgnore]
        [AttributeDefinition("ChangedBy")]
        public string publisherOid { get; set; }

        public List<PublishedItem> Revision { get; set; }

        public int AuditBegin { get; set; }
    }
}
